namespace CzytaczFaktur
{
    public static class UstawieniaImportu
    {
        /// <summary>
        /// The format the caller chose. CzytaczFakturCore reads it to decide how a file is opened.
        /// </summary>
        public static Efirma FirmaXML;
    }
}
