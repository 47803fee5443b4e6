/*
 * Reads one supplier file in the format named by the first argument and lists what was read in the
 * report window. The format goes into UstawieniaImportu.FirmaXML before the reader is built. The
 * file is checked first, and a file that fails the check gets only a note. Otherwise the header,
 * contractor, products, line amounts and, for Qbiko and XLS, serial numbers are added in that
 * order. Any exception inside the try is reported under the file name, and the window opens in
 * every case.
 */
using System;
using System.Collections.Generic;
using CzytaczFaktur;
using PreObjects;
using Subiekt_excel_import;

namespace Przyklad
{
    /// <summary>
    /// Example: Przyklad &lt;Efirma&gt; &lt;plik&gt; reads the file with CzytaczFaktur and shows what it
    /// read in the report window.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Main opens the report window modally with ShowDialog, so its thread runs in a
        /// single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // Qualified because Subiekt_excel_import also declares an Efirma and both namespaces
            // are imported. Enum.Parse is case-sensitive and throws on an unknown name, and this
            // happens before the try, so such an error ends the program without a report.
            CzytaczFaktur.Efirma firma = (CzytaczFaktur.Efirma)Enum.Parse(typeof(CzytaczFaktur.Efirma), args[0]);
            string plik = args[1];
            UstawieniaImportu.FirmaXML = firma;
            CzytaczFakturCore czytacz = new CzytaczFakturCore(firma);
            RaportForm raport = new RaportForm();
            try
            {
                if (!czytacz.SprawdzPoprawnoscPliku(plik))
                {
                    raport.dodajInfoTwKh(plik, "Plik nie jest w formacie " + firma);
                }
                else
                {
                    PreDokument dokument = czytacz.PobierzDaneDokumentu(plik);
                    if (firma != CzytaczFaktur.Efirma.XLS)
                    {
                        raport.dodajInfoNaglowekBezKoloru("Numer dokumentu", dokument.NumerDokumentu);
                        raport.dodajInfoNaglowekBezKoloru("Data wystawienia", dokument.DataWystawienia?.ToShortDateString());
                        // The contractor is requested only after PobierzDaneDokumentu has read the
                        // file, the same order the tests use.
                        raport.dodajInfoKlienta(czytacz.PobierzDaneKontrahentaDlaSGT().Nazwa, false);
                    }
                    List<PreTowar> towary = czytacz.PobierzPreTowary(plik);
                    foreach (PreTowar towar in towary)
                    {
                        raport.dodajInfoTowaru(towar.Symbol + " " + towar.Nazwa, false);
                    }
                    List<PrePozycja> pozycje = czytacz.PobierzPrePozycje(plik);
                    for (int i = 0; i < pozycje.Count; i++)
                    {
                        // The price after discount is used unless it is zero. Example: Ilosc 10,
                        // CenaNettoPoRabacie 0 and CenaNettoPrzedRabatem 4.20 give "10 x 4.20 =
                        // 42.00".
                        decimal cena = pozycje[i].CenaNettoPoRabacie != 0 ? pozycje[i].CenaNettoPoRabacie : pozycje[i].CenaNettoPrzedRabatem;
                        // Lines are matched to products by index; a line with no product at that
                        // index shows an empty symbol.
                        raport.dodajInfoPozycji(i < towary.Count ? towary[i].Symbol : "", true, pozycje[i].Ilosc + " x " + cena + " = " + pozycje[i].Ilosc * cena);
                    }
                    if (firma == CzytaczFaktur.Efirma.Qbiko || firma == CzytaczFaktur.Efirma.XLS)
                    {
                        DodatkoweInfoDokumentu numery = czytacz.PobierzDodatkoweInfoDokumencie(plik);
                        // A number already read from the header is kept. For XLS the header
                        // section is skipped, so the number shown at the end comes from here.
                        dokument.NumerDokumentu = dokument.NumerDokumentu ?? numery.NumerFaktury;
                        foreach (InfoTowaruNaDokumencie towar in numery.TowaryZNumerami)
                        {
                            raport.dodajInfoNaglowekBezKoloru("SN " + towar.ProductId, towar.NumerSeryjny);
                        }
                    }
                    raport.dodajInfoDokument(dokument.NumerDokumentu, "Wczytano");
                }
            }
            catch (Exception ex)
            {
                raport.dodajInfoTwKh(plik, ex.Message);
            }
            raport.ShowDialog();
        }
    }
}
