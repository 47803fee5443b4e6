namespace PreObjects
{
    /// <summary>
    /// The supplier as read from the file, made ready to be written as a contractor.
    /// </summary>
    public class PreKontrahent
    {
        public string Symbol { get; set; }
        public string NIP { get; set; }
        public string Nazwa { get; set; }
        public string NazwaPelna { get; set; }
        public string Ulica { get; set; }
        public string Miejscowosc { get; set; }
        public string KodPocztowy { get; set; }
        public string Kraj { get; set; }

        /// <summary>
        /// No text left null, every text trimmed, and NazwaPelna taken from Nazwa when empty.
        /// </summary>
        public void PrzygotujDoZapisuDlaNEXO()
        {
            Symbol = Uzupelnij(Symbol);
            NIP = Uzupelnij(NIP);
            Nazwa = Uzupelnij(Nazwa);
            NazwaPelna = Uzupelnij(NazwaPelna);
            Ulica = Uzupelnij(Ulica);
            Miejscowosc = Uzupelnij(Miejscowosc);
            KodPocztowy = Uzupelnij(KodPocztowy);
            Kraj = Uzupelnij(Kraj);
            if (NazwaPelna == "")
            {
                NazwaPelna = Nazwa;
            }
        }

        /// <summary>
        /// As for NEXO, and each text is cut to the length the contractor's field holds.
        /// </summary>
        public void PrzygotujDoZapisuDlaSGT()
        {
            PrzygotujDoZapisuDlaNEXO();
            Symbol = Przytnij(Symbol, 20);
            Nazwa = Przytnij(Nazwa, 50);
            NazwaPelna = Przytnij(NazwaPelna, 255);
            Ulica = Przytnij(Ulica, 60);
            Miejscowosc = Przytnij(Miejscowosc, 40);
            KodPocztowy = Przytnij(KodPocztowy, 8);
            NIP = Przytnij(NIP, 20);
        }

        private static string Uzupelnij(string tekst)
        {
            return (tekst ?? "").Trim();
        }

        private static string Przytnij(string tekst, int dlugosc)
        {
            return tekst.Length > dlugosc ? tekst.Substring(0, dlugosc).Trim() : tekst;
        }
    }
}
