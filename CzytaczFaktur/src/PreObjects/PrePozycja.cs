namespace PreObjects
{
    /// <summary>
    /// The amounts of one invoice line, matched by index with the product list.
    /// </summary>
    public class PrePozycja
    {
        public decimal Ilosc { get; set; }
        public decimal CenaNettoPrzedRabatem { get; set; }
        public decimal CenaNettoPoRabacie { get; set; }
        public decimal RabatProcent { get; set; }
        public decimal WartoscCalejPozycjiNettoZRabatem { get; set; }
        public decimal WartoscCalejPozycjiBruttoZRabatem { get; set; }
        public decimal KosztTransportuPozycjiPromonotesDedyk { get; set; }
        public string KodDostawy { get; set; }
        public decimal StawkaVat { get; set; }

        /// <summary>
        /// The rate text ("23", "23,00") as a decimal percentage.
        /// </summary>
        public decimal PobierzVat(string vat)
        {
            return decimal.Parse(vat.Replace(".", ","));
        }
    }
}
