/*
 * Plain data holders: a document with NumerFaktury and a list of item records, each holding four
 * strings.
 */
namespace CzytaczFaktur
{
    using System.Collections.Generic;

    public class DodatkoweInfoDokumentu
    {
        public string NumerFaktury { get; set; }

        /// <summary>
        /// Starts as an empty list, so entries can be added straight away.
        /// </summary>
        public List<InfoTowaruNaDokumencie> TowaryZNumerami = new List<InfoTowaruNaDokumencie>();
    }

    public class InfoTowaruNaDokumencie
    {
        /// <summary>
        /// These fields start as empty strings, not null.
        /// </summary>
        public string ProductId = "";
        public string PartNumber = "";
        public string NumerSeryjny = "";
        public string NazwaTowaru = "";
    }
}
