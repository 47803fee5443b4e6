// Stand-in for the Jet OLE DB provider (Microsoft.Jet.OleDb.4.0) behind System.Data.OleDb, which
// is Windows only; Mono's OleDb is not implemented. It holds only the members that
// CzytaczFakturCore.XLStoDataTable calls and reads the Excel 97-2003 workbook through
// ExcelDataReader. CzytaczFaktur.csproj compiles it in place of System.Data's own types when not
// building on Windows.
namespace System.Data.OleDb
{
    using System.Collections.Generic;
    using System.Data.Common;
    using System.IO;
    using ExcelDataReader;

    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public class OleDbConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string Provider
        {
            get { return (string)this["Provider"]; }
            set { this["Provider"] = value; }
        }

        public string DataSource
        {
            get { return (string)this["Data Source"]; }
            set { this["Data Source"] = value; }
        }
    }

    public class OleDbConnection : IDisposable
    {
        private readonly OleDbConnectionStringBuilder ustawienia = new OleDbConnectionStringBuilder();

        /// <summary>
        /// The sheets by the provider's name ("Arkusz1$"), each as its rows of cells.
        /// </summary>
        internal Dictionary<string, List<object[]>> Arkusze;

        public OleDbConnection(string connectionString)
        {
            ustawienia.ConnectionString = connectionString;
        }

        internal bool Naglowek => WlasciwosciRozszerzone.Contains("HDR=YES");

        internal bool JakoTekst => WlasciwosciRozszerzone.Contains("IMEX=1");

        private string WlasciwosciRozszerzone =>
            ustawienia.ContainsKey("Extended Properties") ? ustawienia["Extended Properties"].ToString().ToUpperInvariant().Replace(" ", "") : "";

        public void Open()
        {
            Arkusze = new Dictionary<string, List<object[]>>();
            using (FileStream stream = new FileStream(ustawienia.DataSource, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateBinaryReader(stream))
            {
                do
                {
                    List<object[]> wiersze = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] wiersz = new object[reader.FieldCount];
                        for (int i = 0; i < wiersz.Length; i++)
                        {
                            wiersz[i] = reader.GetValue(i);
                        }
                        wiersze.Add(wiersz);
                    }
                    Arkusze[reader.Name + "$"] = wiersze;
                }
                while (reader.NextResult());
            }
        }

        /// <summary>
        /// This stub ignores the schema and restrictions arguments and returns only a TABLE_NAME
        /// column listing the sheets read by Open, whereas System.Data.OleDb returns the provider's
        /// full schema rowset. Called before Open, it fails on a null Arkusze rather than throwing
        /// InvalidOperationException.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            DataTable dataTable = new DataTable("Tables");
            dataTable.Columns.Add("TABLE_NAME");
            foreach (string nazwa in Arkusze.Keys)
            {
                dataTable.Rows.Add(nazwa);
            }
            return dataTable;
        }

        public void Close()
        {
            Arkusze = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class OleDbDataAdapter
    {
        private readonly string zapytanie;
        private readonly OleDbConnection polaczenie;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            zapytanie = selectCommandText;
            polaczenie = selectConnection;
        }

        /// <summary>
        /// Loads the sheet named in "select * from [name]". With HDR=YES its first row names the
        /// columns; with IMEX=1 every cell is text. An empty cell is DBNull.
        /// </summary>
        public int Fill(DataSet dataSet, string srcTable)
        {
            // System.Data.OleDb hands the command text to the provider. This stub instead takes
            // only the sheet name between the first '[' and the last ']' and ignores the rest of
            // the query.
            int poczatek = zapytanie.IndexOf('[') + 1;
            List<object[]> wiersze = polaczenie.Arkusze[zapytanie.Substring(poczatek, zapytanie.LastIndexOf(']') - poczatek)];
            bool naglowek = polaczenie.Naglowek;
            bool jakoTekst = polaczenie.JakoTekst;
            DataTable dataTable = dataSet.Tables.Add(srcTable);
            int szerokosc = 0;
            foreach (object[] wiersz in wiersze)
            {
                szerokosc = Math.Max(szerokosc, wiersz.Length);
            }
            for (int i = 0; i < szerokosc; i++)
            {
                object nazwa = naglowek && wiersze.Count > 0 && i < wiersze[0].Length ? wiersze[0][i] : null;
                dataTable.Columns.Add(nazwa == null ? "F" + (i + 1) : nazwa.ToString(), jakoTekst ? typeof(string) : typeof(object));
            }
            for (int w = naglowek ? 1 : 0; w < wiersze.Count; w++)
            {
                DataRow dataRow = dataTable.NewRow();
                for (int i = 0; i < wiersze[w].Length; i++)
                {
                    object komorka = wiersze[w][i];
                    dataRow[i] = komorka == null ? DBNull.Value : jakoTekst ? komorka.ToString() : komorka;
                }
                dataTable.Rows.Add(dataRow);
            }
            return dataTable.Rows.Count;
        }
    }
}
