namespace PreObjects
{
    using System.Collections.Generic;

    /// <summary>
    /// A product as read from the file, before it is saved.
    /// </summary>
    public class PreTowar
    {
        public Rodzaj rodzaj;

        public string Symbol { get; set; }
        public string SymbolDostawcy { get; set; }
        public string PKWiU { get; set; }
        public string Nazwa { get; set; }
        public string Vat { get; set; }
        public string JM { get; set; }
        public string KodKreskowy { get; set; }
        public string Opis { get; set; }

        /// <summary>
        /// For a Komplet: the components' symbols, and at the same index the quantity of each.
        /// </summary>
        public List<string> SymboleSkladnikow = new List<string>();
        public List<decimal> IloscSkladnikow = new List<decimal>();

        /// <summary>
        /// The prices in the order they were given.
        /// </summary>
        public List<decimal> Ceny = new List<decimal>();

        public PreTowar(Rodzaj rodzaj)
        {
            this.rodzaj = rodzaj;
        }

        /// <summary>
        /// Parses the price as the reader parses amounts. A null or empty text adds nothing.
        /// </summary>
        public void DodajCeneTowaru(string cena)
        {
            if (!string.IsNullOrEmpty(cena))
            {
                Ceny.Add(decimal.Parse(cena.Replace(".", ",")));
            }
        }
    }
}
