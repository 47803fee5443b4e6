// Stand-in for the GenericParsing library (GenericParserAdapter), which no package registry here
// serves. It holds only the members CzytaczFaktur calls and hands the parsing on to the
// framework's Microsoft.VisualBasic.FileIO.TextFieldParser.
namespace GenericParsing
{
    using System;
    using System.Data;
    using System.Text;
    using Microsoft.VisualBasic.FileIO;

    public class GenericParserAdapter : IDisposable
    {
        private string sciezka;
        private Encoding kodowanie;

        public GenericParserAdapter(string path)
        {
            SetDataSource(path, Encoding.UTF8);
        }

        public int MaxBufferSize { get; set; }

        /// <summary>
        /// The most data rows read; 0 reads them all.
        /// </summary>
        public int MaxRows { get; set; }

        public char ColumnDelimiter { get; set; } = ',';

        /// <summary>
        /// TextFieldParser knows only the double quote as a qualifier; any other turns quoting off.
        /// </summary>
        public char TextQualifier { get; set; } = '"';

        public bool FirstRowHasHeader { get; set; }

        public void SetDataSource(string path, Encoding encoding)
        {
            sciezka = path;
            kodowanie = encoding;
        }

        /// <summary>
        /// Every cell is a string. With FirstRowHasHeader the first row names the columns,
        /// otherwise they are numbered; a row longer than the columns so far adds columns. Empty
        /// lines are skipped.
        /// </summary>
        public DataTable GetDataTable()
        {
            DataTable dataTable = new DataTable();
            using (TextFieldParser parser = new TextFieldParser(sciezka, kodowanie))
            {
                parser.SetDelimiters(ColumnDelimiter.ToString());
                parser.HasFieldsEnclosedInQuotes = TextQualifier == '"';
                parser.TrimWhiteSpace = false;
                bool naglowek = FirstRowHasHeader;
                while (!parser.EndOfData && (MaxRows == 0 || dataTable.Rows.Count < MaxRows))
                {
                    string[] pola = parser.ReadFields();
                    if (naglowek)
                    {
                        foreach (string pole in pola)
                        {
                            dataTable.Columns.Add(pole);
                        }
                        naglowek = false;
                        continue;
                    }
                    while (dataTable.Columns.Count < pola.Length)
                    {
                        dataTable.Columns.Add("Column" + (dataTable.Columns.Count + 1));
                    }
                    dataTable.Rows.Add(pola);
                }
            }
            return dataTable;
        }

        public void Dispose()
        {
        }
    }
}
