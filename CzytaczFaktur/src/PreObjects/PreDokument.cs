namespace PreObjects
{
    using System;

    /// <summary>
    /// The invoice header. Dates and the payment term stay null until a reader sets them.
    /// </summary>
    public class PreDokument
    {
        public DateTime? Data { get; set; }
        public DateTime? DataWystawienia { get; set; }
        public DateTime? DataOtrzymania { get; set; }
        public DateTime? DataZakonczeniaDostawy { get; set; }
        public DateTime? DataPlatnosci { get; set; }
        public string NumerDokumentu { get; set; }
        public string OrgNumerDokument { get; set; }
        public string MiejsceWprowadzenia { get; set; }
        public string MiejsceWydania { get; set; }
        public string Waluta { get; set; }
        public string FormaPlatnosci { get; set; }
        public int? TerminPlatnosci { get; set; }
        public decimal VatRazem { get; set; }
        public decimal NettoRazem { get; set; }

        /// <summary>
        /// The payment term in days as written in the file ("14").
        /// </summary>
        public void PodajTermin(string termin)
        {
            TerminPlatnosci = int.Parse(termin);
        }

        /// <summary>
        /// The issue date as written in the file, in the current culture; sets Data as well.
        /// </summary>
        public void WczytajDate(string data)
        {
            DataWystawienia = DateTime.Parse(data);
            Data = DataWystawienia;
        }
    }
}
