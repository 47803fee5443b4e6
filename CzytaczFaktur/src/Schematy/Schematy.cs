namespace CzytaczFaktur
{
    using System.IO;

    /// <summary>
    /// The text of the XSD files embedded in the library, one per validated format.
    /// </summary>
    public static class Schematy
    {
        public static string xsdComarch_Optima => Wczytaj("Comarch_Optima.xsd");

        public static string xsdABC_Data => Wczytaj("ABC_Data.xsd");

        private static string Wczytaj(string nazwa)
        {
            using (StreamReader reader = new StreamReader(typeof(Schematy).Assembly.GetManifestResourceStream("CzytaczFaktur.Schematy." + nazwa)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
