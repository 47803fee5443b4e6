/*
 * Reads every supplier format end to end from sample files, and adds focused cases built in
 * temporary files: VAT codes, rejection of a file that lacks a field, a fractional Qbiko quantity,
 * and contractor trimming. Each reader comes from Czytacz, which sets the static
 * UstawieniaImportu.FirmaXML and then builds a CzytaczFakturCore for the same format. That static
 * is shared by every test. Parallel runs are therefore switched off, so that one test's format
 * cannot reach another test's reader.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CzytaczFaktur;
using PreObjects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Testy
{
    /// <summary>
    /// Each format read end to end as a caller does: FirmaXML and the reader set to the format.
    /// </summary>
    public class CzytaczTesty
    {
        /// <summary>
        /// Samples sit in a Dane folder under the test run's base directory.
        /// </summary>
        internal static string Plik(string nazwa) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dane", nazwa);

        /// <summary>
        /// The reader's parsers turn "." into "," and then parse in the current culture. Under a
        /// culture with a "." separator, "4.50" would become "4,50" and parse as 450 with the comma
        /// taken as a group separator. The culture is asserted first so such a run fails here and
        /// not with wrong amounts. FirmaXML must be set before the constructor runs.
        /// </summary>
        internal static CzytaczFakturCore Czytacz(Efirma firma)
        {
            Assert.Equal(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            UstawieniaImportu.FirmaXML = firma;
            return new CzytaczFakturCore(firma);
        }

        /// <summary>
        /// A GUID name keeps files from different tests apart. windows-1250 is the encoding used to
        /// read the samples that some tests rewrite.
        /// </summary>
        private static string Tymczasowy(string tresc, string rozszerzenie)
        {
            string sciezka = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + rozszerzenie);
            File.WriteAllText(sciezka, tresc, System.Text.Encoding.GetEncoding("windows-1250"));
            return sciezka;
        }

        /// <summary>
        /// Reads the Nieokreslony format: the header, the contractor via the SGT preparation, and
        /// two products whose missing PKWiU and barcode come back as "" rather than null. The
        /// product price 4.50 and the line price 4.20 differ, so each list is filled from its own
        /// value.
        /// </summary>
        [Fact]
        public void Nieokreslony()
        {
            string plik = Plik("nieokreslony.xml");
            CzytaczFakturCore czytacz = Czytacz(Efirma.Nieokreslony);
            Assert.True(czytacz.SprawdzPoprawnoscPliku(plik));
            PreDokument dokument = czytacz.PobierzDaneDokumentu(plik);
            Assert.Equal("FV/100/2024", dokument.NumerDokumentu);
            Assert.Equal(new DateTime(2024, 3, 15), dokument.Data);
            Assert.Equal("Kraków", dokument.MiejsceWydania);
            PreKontrahent kontrahent = czytacz.PobierzDaneKontrahentaDlaSGT();
            // The arrays are compared as a whole, so one failure shows every contractor field at
            // once.
            Assert.Equal(new[] { "MAKRO", "5210000001", "Hurtownia Centrala Sp. z o.o.", "ul. Polna 1", "Warszawa", "00-001" },
                new[] { kontrahent.Symbol, kontrahent.NIP, kontrahent.Nazwa, kontrahent.Ulica, kontrahent.Miejscowosc, kontrahent.KodPocztowy });
            var towary = czytacz.PobierzPreTowary(plik);
            Assert.Equal(new[] { "1001", "2002" }, towary.Select(t => t.Symbol));
            Assert.Equal(new[] { "Kawa mielona", "Ser żółty" }, towary.Select(t => t.Nazwa));
            Assert.Equal(new[] { "23", "5" }, towary.Select(t => t.Vat));
            Assert.Equal(new[] { "10.83.13.0", "" }, towary.Select(t => t.PKWiU));
            Assert.Equal(new[] { "5900000000011", "" }, towary.Select(t => t.KodKreskowy));
            Assert.Equal(new[] { 4.50m, 12.00m }, towary.Select(t => t.Ceny.Single()));
            var pozycje = czytacz.PobierzPrePozycje(plik);
            Assert.Equal(new[] { 18m, 2.5m }, pozycje.Select(p => p.Ilosc));
            Assert.Equal(new[] { 4.20m, 12.00m }, pozycje.Select(p => p.CenaNettoPrzedRabatem));
        }

        /// <summary>
        /// Comarch Optima is checked with the NEXO preparation, which fills NazwaPelna and keeps
        /// the country. The expected netto values equal quantity times product price (10 × 17.00 =
        /// 170.00). The brutto values add the rate: 170.00 × 1.23 = 209.10 and 20.00 × 1.08 =
        /// 21.60.
        /// </summary>
        [Fact]
        public void ComarchOptima()
        {
            string plik = Plik("optima.xml");
            CzytaczFakturCore czytacz = Czytacz(Efirma.Comarch_Optima);
            Assert.True(czytacz.SprawdzPoprawnoscPliku(plik));
            PreDokument dokument = czytacz.PobierzDaneDokumentu(plik);
            Assert.Equal("FS 12/2024", dokument.NumerDokumentu);
            Assert.Equal(new DateTime(2024, 3, 15), dokument.DataWystawienia);
            PreKontrahent kontrahent = czytacz.PobierzDaneKontrahentaDlaNEXO();
            Assert.Equal(new[] { "Optima Dostawca", "7770001122", "Optima Dostawca", "ul. Długa 5", "Poznań", "60-001", "Polska" },
                new[] { kontrahent.Symbol, kontrahent.NIP, kontrahent.NazwaPelna, kontrahent.Ulica, kontrahent.Miejscowosc, kontrahent.KodPocztowy, kontrahent.Kraj });
            var towary = czytacz.PobierzPreTowary(plik);
            Assert.Equal(new[] { "T-1", "T-2" }, towary.Select(t => t.Symbol));
            Assert.Equal(new[] { "Papier A4", "Segregator" }, towary.Select(t => t.Nazwa));
            Assert.Equal(new[] { "ryza 500", "A4 75 mm" }, towary.Select(t => t.Opis));
            Assert.Equal(new[] { "23", "8" }, towary.Select(t => t.Vat));
            Assert.Equal(new[] { "5901111111111", "" }, towary.Select(t => t.KodKreskowy));
            Assert.Equal(new[] { 17.00m, 5.00m }, towary.Select(t => t.Ceny.Single()));
            var pozycje = czytacz.PobierzPrePozycje(plik);
            Assert.Equal(new[] { 10m, 4m }, pozycje.Select(p => p.Ilosc));
            Assert.Equal(new[] { 15m, 0m }, pozycje.Select(p => p.RabatProcent));
            Assert.Equal(new[] { 170.00m, 20.00m }, pozycje.Select(p => p.WartoscCalejPozycjiNettoZRabatem));
            Assert.Equal(new[] { 209.10m, 21.60m }, pozycje.Select(p => p.WartoscCalejPozycjiBruttoZRabatem));
        }

        /// <summary>
        /// Without adding sets, SymbolDostawcy keeps the spaces from the file (" 111 "), and Vat
        /// keeps its text form "23,000", which PrePozycja.PobierzVat can parse. Both products stay
        /// Product. The line values are 2 × 30.00 = 60.00 and 2 × 500.00 = 1000.00.
        /// </summary>
        [Fact]
        public void AbcData()
        {
            string plik = Plik("abc.xml");
            CzytaczFakturCore czytacz = Czytacz(Efirma.ABC_Data);
            Assert.True(czytacz.SprawdzPoprawnoscPliku(plik));
            PreDokument dokument = czytacz.PobierzDaneDokumentu(plik);
            Assert.Equal("ABC/77/2024", dokument.NumerDokumentu);
            Assert.Equal(new DateTime(2024, 3, 15), dokument.Data);
            Assert.Equal(30, dokument.TerminPlatnosci);
            PreKontrahent kontrahent = czytacz.PobierzDaneKontrahentaDlaSGT();
            Assert.Equal(new[] { "ABC Hurt S.A.", "5250000013", "ul. Wiejska 2", "Warszawa", "02-460" },
                new[] { kontrahent.Symbol, kontrahent.NIP, kontrahent.Ulica, kontrahent.Miejscowosc, kontrahent.KodPocztowy });
            var towary = czytacz.PobierzPreTowary(plik);
            Assert.Equal(new[] { "MYSZ-1", "ZESTAW-1" }, towary.Select(t => t.Symbol));
            Assert.Equal(new[] { " 111 ", "222" }, towary.Select(t => t.SymbolDostawcy));
            Assert.Equal(new[] { "Mysz", "Zestaw biurowy" }, towary.Select(t => t.Nazwa));
            Assert.Equal(new[] { "bez kabla", "" }, towary.Select(t => t.Opis));
            Assert.Equal(new[] { "23,000", "23,000" }, towary.Select(t => t.Vat));
            Assert.Equal(new[] { 30.00m, 500.00m }, towary.Select(t => t.Ceny.Single()));
            Assert.All(towary, t => Assert.Equal(Rodzaj.Product, t.rodzaj));
            var pozycje = czytacz.PobierzPrePozycje(plik);
            Assert.Equal(new[] { 2m, 2m }, pozycje.Select(p => p.Ilosc));
            Assert.Equal(new[] { 60.00m, 1000.00m }, pozycje.Select(p => p.WartoscCalejPozycjiNettoZRabatem));
        }

        /// <summary>
        /// A minimal one-article file checks that a letter code and a numeric code both end as a
        /// whole rate string. For example, "23,00" must come back as "23", not as the text written
        /// in the file.
        /// </summary>
        [Theory]
        [InlineData("B", "8")]
        [InlineData("C", "0")]
        [InlineData("23,00", "23")]
        public void NieokreslonyStawkaVatZLiteryLubLiczby(string kod, string stawka)
        {
            string plik = Tymczasowy("<I><ART_SALE><dTaPiecePrice>1</dTaPiecePrice><ARTICLE><szItemID>1</szItemID><szDescription>x</szDescription><szVatPrintCode>"
                + kod + "</szVatPrintCode><szPackagePrintCode>szt</szPackagePrintCode></ARTICLE></ART_SALE></I>", ".xml");
            Assert.Equal(stawka, Czytacz(Efirma.Nieokreslony).PobierzPreTowary(plik).Single().Vat);
        }

        /// <summary>
        /// With the second argument true, the list grows from two products to four. The set's
        /// components come before the set, which is last, has the kind Komplet, and holds the
        /// component symbols with their quantities 1 and 0.5 at the same indexes. In this mode
        /// SymbolDostawcy is trimmed to "111".
        /// </summary>
        [Fact]
        public void AbcDataZDodawaniemBudujeKomplet()
        {
            var towary = Czytacz(Efirma.ABC_Data).PobierzPreTowary(Plik("abc.xml"), true);
            Assert.Equal(new[] { "MYSZ-1", "MON-1", "KOMP-1", "ZESTAW-1" }, towary.Select(t => t.Symbol));
            Assert.Equal("111", towary[0].SymbolDostawcy);
            PreTowar komplet = towary.Last();
            Assert.Equal(Rodzaj.Komplet, komplet.rodzaj);
            Assert.Equal(new[] { "KOMP-1", "MON-1" }, komplet.SymboleSkladnikow);
            Assert.Equal(new[] { 1m, 0.5m }, komplet.IloscSkladnikow);
        }

        /// <summary>
        /// This format keeps two numbers: NumerDokumentu and OrgNumerDokument. NettoRazem 3120.00
        /// equals 2500.00 + 620.00, and VatRazem 717.60 equals 23% of it. The per-line transport
        /// cost is 40.00 on the first line and 0 on the second.
        /// </summary>
        [Fact]
        public void PromoNotesDedyk()
        {
            string plik = Plik("dedyk.xml");
            CzytaczFakturCore czytacz = Czytacz(Efirma.PromoNotesDedyk);
            Assert.True(czytacz.SprawdzPoprawnoscPliku(plik));
            PreDokument dokument = czytacz.PobierzDaneDokumentu(plik);
            Assert.Equal("ZAM/9", dokument.NumerDokumentu);
            Assert.Equal("PN/5/2024", dokument.OrgNumerDokument);
            Assert.Equal(new DateTime(2024, 3, 15), dokument.Data);
            Assert.Equal(14, dokument.TerminPlatnosci);
            Assert.Equal("PLN", dokument.Waluta);
            Assert.Equal(717.60m, dokument.VatRazem);
            Assert.Equal(3120.00m, dokument.NettoRazem);
            PreKontrahent kontrahent = czytacz.PobierzDaneKontrahentaDlaSGT();
            Assert.Equal(new[] { "5900000000001", "6760000000", "Drukarnia Kraków", "Kraków", "30-001", "PL" },
                new[] { kontrahent.Symbol, kontrahent.NIP, kontrahent.Nazwa, kontrahent.Miejscowosc, kontrahent.KodPocztowy, kontrahent.Kraj });
            var towary = czytacz.PobierzPreTowary(plik);
            Assert.Equal(new[] { "5902000000001", "5902000000002" }, towary.Select(t => t.Symbol));
            Assert.Equal(new[] { "Notes A5", "Kalendarz" }, towary.Select(t => t.Nazwa));
            Assert.Equal(new[] { 2.50m, 3.10m }, towary.Select(t => t.Ceny.Single()));
            var pozycje = czytacz.PobierzPrePozycje(plik);
            Assert.Equal(new[] { 1000m, 200m }, pozycje.Select(p => p.Ilosc));
            Assert.Equal(new[] { 2500.00m, 620.00m }, pozycje.Select(p => p.WartoscCalejPozycjiNettoZRabatem));
            Assert.Equal(new[] { 40.00m, 0m }, pozycje.Select(p => p.KosztTransportuPozycjiPromonotesDedyk));
        }

        /// <summary>
        /// Data is expected to differ from DataWystawienia here, unlike the equal pair that
        /// PreDokument.WczytajDate sets. The line price after discount matches the product price,
        /// and the values are 50 × 12.40 = 620.00 and 100 × 1.05 = 105.00.
        /// </summary>
        [Fact]
        public void PromoNotesExcel()
        {
            string plik = Plik("promoexcel.xml");
            CzytaczFakturCore czytacz = Czytacz(Efirma.PromoNotesExcel);
            Assert.True(czytacz.SprawdzPoprawnoscPliku(plik));
            PreDokument dokument = czytacz.PobierzDaneDokumentu(plik);
            Assert.Equal("PNE/3/2024", dokument.NumerDokumentu);
            Assert.Equal(new DateTime(2024, 3, 15), dokument.DataWystawienia);
            Assert.Equal(new DateTime(2024, 3, 14), dokument.Data);
            Assert.Equal(new DateTime(2024, 3, 29), dokument.DataPlatnosci);
            PreKontrahent kontrahent = czytacz.PobierzDaneKontrahentaDlaSGT();
            Assert.Equal(new[] { "Promo Dostawca", "7250000000", "ul. Papierowa 7", "Łódź", "90-001" },
                new[] { kontrahent.Symbol, kontrahent.NIP, kontrahent.Ulica, kontrahent.Miejscowosc, kontrahent.KodPocztowy });
            var towary = czytacz.PobierzPreTowary(plik);
            Assert.Equal(new[] { "PN-1", "5903000000002" }, towary.Select(t => t.Symbol));
            Assert.Equal(new[] { "Kalendarz", "Długopis" }, towary.Select(t => t.Nazwa));
            Assert.Equal(new[] { "23", "8" }, towary.Select(t => t.Vat));
            Assert.Equal(new[] { 12.40m, 1.05m }, towary.Select(t => t.Ceny.Single()));
            var pozycje = czytacz.PobierzPrePozycje(plik);
            Assert.Equal(new[] { 50m, 100m }, pozycje.Select(p => p.Ilosc));
            Assert.Equal(new[] { 12.40m, 1.05m }, pozycje.Select(p => p.CenaNettoPoRabacie));
            Assert.Equal(new[] { 620.00m, 105.00m }, pozycje.Select(p => p.WartoscCalejPozycjiNettoZRabatem));
        }

        /// <summary>
        /// DataPlatnosci is expected 14 days after DataWystawienia, matching TerminPlatnosci 14.
        /// The contractor Symbol equals the NIP, and the missing street comes back as "". A missing
        /// barcode stays null in this format, while other formats give "".
        /// </summary>
        [Fact]
        public void DK210()
        {
            string plik = Plik("dk210.xml");
            CzytaczFakturCore czytacz = Czytacz(Efirma.DK210);
            Assert.True(czytacz.SprawdzPoprawnoscPliku(plik));
            PreDokument dokument = czytacz.PobierzDaneDokumentu(plik);
            Assert.Equal("DK/210/2024", dokument.NumerDokumentu);
            Assert.Equal(new DateTime(2024, 3, 15), dokument.DataWystawienia);
            Assert.Equal(new DateTime(2024, 3, 29), dokument.DataPlatnosci);
            Assert.Equal(14, dokument.TerminPlatnosci);
            Assert.Equal("przelew", dokument.FormaPlatnosci);
            PreKontrahent kontrahent = czytacz.PobierzDaneKontrahentaDlaSGT();
            Assert.Equal(new[] { "1130000000", "1130000000", "Hurtownia DK", "" },
                new[] { kontrahent.Symbol, kontrahent.NIP, kontrahent.Nazwa, kontrahent.Ulica });
            var towary = czytacz.PobierzPreTowary(plik);
            Assert.Equal(new[] { "W-1", "W-2" }, towary.Select(t => t.Symbol));
            Assert.Equal(new[] { "Toner czarny", "Bęben" }, towary.Select(t => t.Nazwa));
            Assert.Equal(new[] { "23", "8" }, towary.Select(t => t.Vat));
            Assert.Equal(new[] { "5904000000001", null }, towary.Select(t => t.KodKreskowy));
            var pozycje = czytacz.PobierzPrePozycje(plik);
            Assert.Equal(new[] { 2m, 1m }, pozycje.Select(p => p.Ilosc));
            Assert.Equal(new[] { 150.00m, 420.50m }, pozycje.Select(p => p.CenaNettoPoRabacie));
            Assert.Equal(new[] { 300.00m, 420.50m }, pozycje.Select(p => p.WartoscCalejPozycjiNettoZRabatem));
            // The file is also deserialized directly into the schema class, to check that its
            // summary tax lines read as "23" and "8".
            using (StreamReader czytnik = new StreamReader(plik))
            {
                var faktura = (CzytaczFaktur.WaproSchemat.DocumentInvoice)new XmlSerializer(typeof(CzytaczFaktur.WaproSchemat.DocumentInvoice)).Deserialize(czytnik);
                Assert.Equal(new[] { "23", "8" }, faktura.InvoiceSummary.TaxSummaryLines.TaxSummaryLine.Select(s => s.TaxRate));
            }
        }

        /// <summary>
        /// Checked with the NEXO preparation: Symbol equals NIP, each product has both its own and
        /// the supplier's symbol, and a missing description stays null. StawkaVat is a decimal (23,
        /// 8). The netto value of the second line is 2 × 99.50 = 199.00.
        /// </summary>
        [Fact]
        public void Also()
        {
            string plik = Plik("also.xml");
            CzytaczFakturCore czytacz = Czytacz(Efirma.Also);
            Assert.True(czytacz.SprawdzPoprawnoscPliku(plik));
            PreDokument dokument = czytacz.PobierzDaneDokumentu(plik);
            Assert.Equal("ALSO/1/2024", dokument.NumerDokumentu);
            Assert.Equal(new DateTime(2024, 3, 15), dokument.DataWystawienia);
            Assert.Equal(new DateTime(2024, 3, 14), dokument.DataZakonczeniaDostawy);
            Assert.Equal(30, dokument.TerminPlatnosci);
            PreKontrahent kontrahent = czytacz.PobierzDaneKontrahentaDlaNEXO();
            Assert.Equal(new[] { "5270000000", "5270000000", "Also Dystrybucja" }, new[] { kontrahent.Symbol, kontrahent.NIP, kontrahent.Nazwa });
            var towary = czytacz.PobierzPreTowary(plik);
            Assert.Equal(new[] { "NB-100", "TB-7" }, towary.Select(t => t.Symbol));
            Assert.Equal(new[] { "A-1", "A-2" }, towary.Select(t => t.SymbolDostawcy));
            Assert.Equal(new[] { "Laptop", "Torba" }, towary.Select(t => t.Nazwa));
            Assert.Equal(new[] { "gwarancja 24 m-ce", null }, towary.Select(t => t.Opis));
            Assert.Equal(new[] { 2500.00m, 99.50m }, towary.Select(t => t.Ceny.Single()));
            var pozycje = czytacz.PobierzPrePozycje(plik);
            Assert.Equal(new[] { 1m, 2m }, pozycje.Select(p => p.Ilosc));
            Assert.Equal(new[] { 2500.00m, 199.00m }, pozycje.Select(p => p.WartoscCalejPozycjiNettoZRabatem));
            Assert.Equal(new[] { 23m, 8m }, pozycje.Select(p => p.StawkaVat));
            // Direct deserialization confirms the schema class reads the summary VAT rates as
            // decimals.
            using (StreamReader czytnik = new StreamReader(plik))
            {
                var faktura = (CzytaczFaktur.AlsoSchemat.Xml2CSharp.Invoice)new XmlSerializer(typeof(CzytaczFaktur.AlsoSchemat.Xml2CSharp.Invoice)).Deserialize(czytnik);
                Assert.Equal(new[] { 23m, 8m }, faktura.Summary.VatInformation.VatDetails.Select(v => v.VatRate));
            }
        }

        /// <summary>
        /// The second product name holds a comma, so the CSV reader must not split the field there.
        /// The contractor Symbol is expected in lower case, while NazwaPelna keeps the file's case.
        /// The extra info returns the invoice number, and only one product carries a serial number.
        /// </summary>
        [Fact]
        public void Qbiko()
        {
            string plik = Plik("qbiko.csv");
            CzytaczFakturCore czytacz = Czytacz(Efirma.Qbiko);
            Assert.True(czytacz.SprawdzPoprawnoscPliku(plik));
            PreDokument dokument = czytacz.PobierzDaneDokumentu(plik);
            Assert.Equal("FQ/1/2024", dokument.NumerDokumentu);
            Assert.Equal(new DateTime(2024, 3, 15), dokument.Data);
            PreKontrahent kontrahent = czytacz.PobierzDaneKontrahentaDlaSGT();
            Assert.Equal(new[] { "action sa", "5271107221", "ACTION S.A." }, new[] { kontrahent.Symbol, kontrahent.NIP, kontrahent.NazwaPelna });
            var towary = czytacz.PobierzPreTowary(plik);
            Assert.Equal(new[] { "Q-1", "Q-2" }, towary.Select(t => t.Symbol));
            Assert.Equal(new[] { "Dysk SSD", "Kabel żółty, 2 m" }, towary.Select(t => t.Nazwa));
            Assert.Equal(new[] { "5904000000001", "" }, towary.Select(t => t.KodKreskowy));
            Assert.Equal(new[] { 199.99m, 15.50m }, towary.Select(t => t.Ceny.Single()));
            var pozycje = czytacz.PobierzPrePozycje(plik);
            Assert.Equal(new[] { 3m, 3m }, pozycje.Select(p => p.Ilosc));
            Assert.Equal(new[] { 245.99m, 57.20m }, pozycje.Select(p => p.WartoscCalejPozycjiBruttoZRabatem));
            DodatkoweInfoDokumentu info = czytacz.PobierzDodatkoweInfoDokumencie(plik);
            Assert.Equal("FQ/1/2024", info.NumerFaktury);
            Assert.Equal(new[] { "Q-1 SN123 Dysk SSD" }, info.TowaryZNumerami.Select(t => t.ProductId + " " + t.NumerSeryjny + " " + t.NazwaTowaru));
        }

        /// <summary>
        /// The generic CSV gives each row a kind (Product, Usluga, Oplata) and a unit. The line
        /// prices before discount equal the product prices.
        /// </summary>
        [Fact]
        public void Csv()
        {
            string plik = Plik("faktura.csv");
            CzytaczFakturCore czytacz = Czytacz(Efirma.Csv);
            Assert.True(czytacz.SprawdzPoprawnoscPliku(plik));
            PreDokument dokument = czytacz.PobierzDaneDokumentu(plik);
            Assert.Equal("FV/C/1", dokument.NumerDokumentu);
            Assert.Equal(new DateTime(2024, 3, 15), dokument.DataWystawienia);
            Assert.Equal("DOST1", czytacz.PobierzDaneKontrahentaDlaSGT().Symbol);
            var towary = czytacz.PobierzPreTowary(plik);
            Assert.Equal(new[] { "C-1", "C-2", "C-3" }, towary.Select(t => t.Symbol));
            Assert.Equal(new[] { "Śruba M6", "Montaż", "Opłata transportowa" }, towary.Select(t => t.Nazwa));
            Assert.Equal(new[] { "Product", "Usluga", "Oplata" }, towary.Select(t => t.rodzaj.ToString()));
            Assert.Equal(new[] { "szt", "usł", "szt" }, towary.Select(t => t.JM));
            Assert.Equal(new[] { "23", "23", "8" }, towary.Select(t => t.Vat));
            Assert.Equal(new[] { 0.20m, 150.00m, 25.00m }, towary.Select(t => t.Ceny.Single()));
            var pozycje = czytacz.PobierzPrePozycje(plik);
            Assert.Equal(new[] { 100m, 1m, 1m }, pozycje.Select(p => p.Ilosc));
            Assert.Equal(new[] { 0.20m, 150.00m, 25.00m }, pozycje.Select(p => p.CenaNettoPrzedRabatem));
        }

        /// <summary>
        /// The supplier is taken from the CSV's own header fields. Product and line prices are
        /// expected to match.
        /// </summary>
        [Fact]
        public void PromoNotes()
        {
            string plik = Plik("promonotes.csv");
            CzytaczFakturCore czytacz = Czytacz(Efirma.PromoNotes);
            Assert.True(czytacz.SprawdzPoprawnoscPliku(plik));
            PreDokument dokument = czytacz.PobierzDaneDokumentu(plik);
            Assert.Equal("PN/77/2024", dokument.NumerDokumentu);
            Assert.Equal(new DateTime(2024, 3, 15), dokument.DataWystawienia);
            PreKontrahent kontrahent = czytacz.PobierzDaneKontrahentaDlaSGT();
            Assert.Equal(new[] { "Promo Notes Sp. z o.o.", "ul. Papierowa 7", "90-001", "Łódź", "7250000000" },
                new[] { kontrahent.Nazwa, kontrahent.Ulica, kontrahent.KodPocztowy, kontrahent.Miejscowosc, kontrahent.NIP });
            var towary = czytacz.PobierzPreTowary(plik);
            Assert.Equal(new[] { "PN-A5", "PN-T1" }, towary.Select(t => t.Symbol));
            Assert.Equal(new[] { "Notes firmowy", "Teczka" }, towary.Select(t => t.Nazwa));
            Assert.Equal(new[] { "23", "8" }, towary.Select(t => t.Vat));
            Assert.Equal(new[] { 4.50m, 7.00m }, towary.Select(t => t.Ceny.Single()));
            var pozycje = czytacz.PobierzPrePozycje(plik);
            Assert.Equal(new[] { 100m, 20m }, pozycje.Select(p => p.Ilosc));
            Assert.Equal(new[] { 4.50m, 7.00m }, pozycje.Select(p => p.CenaNettoPrzedRabatem));
        }

        /// <summary>
        /// Removing required content from a valid sample must make the check return false rather
        /// than throw. Replace removes every occurrence, so for Qbiko each "Magazyn" in the file
        /// goes. Schematy holds embedded XSD files for Comarch_Optima and ABC_Data.
        /// </summary>
        [Theory]
        [InlineData(Efirma.Comarch_Optima, "optima.xml", "<OPIS>ryza 500</OPIS>")]
        [InlineData(Efirma.ABC_Data, "abc.xml", "<InvoiceId>ABC/77/2024</InvoiceId>")]
        [InlineData(Efirma.Qbiko, "qbiko.csv", "Magazyn")]
        public void SprawdzPoprawnoscPlikuOdrzucaPlikBezWymaganegoPola(Efirma firma, string wzor, string usuwane)
        {
            // The sample is read and written back in the same windows-1250 encoding, so Polish
            // letters survive the round trip.
            string tresc = File.ReadAllText(Plik(wzor), System.Text.Encoding.GetEncoding("windows-1250"));
            string plik = Tymczasowy(tresc.Replace(usuwane, ""), Path.GetExtension(wzor));
            Assert.False(Czytacz(firma).SprawdzPoprawnoscPliku(plik));
        }

        /// <summary>
        /// Assert.Throws&lt;Exception&gt; passes only for that exact type, not a subclass, and the
        /// message must quote the bad quantity.
        /// </summary>
        [Fact]
        public void QbikoIloscNiecalkowitaRzucaWyjatek()
        {
            string tresc = File.ReadAllText(Plik("qbiko.csv"), System.Text.Encoding.GetEncoding("windows-1250"));
            // The replacement targets one line by its price, quantity and warehouse. If the sample
            // lacks that text, nothing changes, no exception is thrown and the test fails.
            string plik = Tymczasowy(tresc.Replace("199.99,1,MAG1", "199.99,1.5,MAG1"), ".csv");
            Exception wyjatek = Assert.Throws<Exception>(() => Czytacz(Efirma.Qbiko).PobierzPrePozycje(plik));
            Assert.Contains("1.5", wyjatek.Message);
        }

        /// <summary>
        /// The name is 70 characters: 49 'N', a space, then 20 'M', with extra spaces around it in
        /// the file. The NEXO preparation only trims: the name is whole, NazwaPelna is copied from
        /// it, the NIP loses "PL" and keeps 23 digits, and the street is "". For SGT the name is
        /// cut to 50 characters, which ends in the space, and Trim leaves 49 'N'. NazwaPelna fits
        /// its 255 limit, and NIP and Symbol are cut to 20.
        /// </summary>
        [Fact]
        public void KontrahentDlaSgtJestPrzycietyADlaNexoTylkoUzupelniony()
        {
            string nazwa = new string('N', 49) + " " + new string('M', 20);
            string plik = Tymczasowy("<Invoice xmlns=\"http://gateway.systemb2b.com/schemas/Invoice\"><Header><Seller><Name>  " + nazwa
                + " </Name><TaxId>PL12345678901234567890123</TaxId></Seller></Header></Invoice>", ".xml");
            CzytaczFakturCore czytacz = Czytacz(Efirma.Also);
            czytacz.PobierzDaneDokumentu(plik);
            PreKontrahent nexo = czytacz.PobierzDaneKontrahentaDlaNEXO();
            Assert.Equal(new[] { nazwa, nazwa, "12345678901234567890123", "" }, new[] { nexo.Nazwa, nexo.NazwaPelna, nexo.NIP, nexo.Ulica });
            // The document is read again before the SGT call, so the SGT values are checked
            // against a fresh read of the file.
            czytacz.PobierzDaneDokumentu(plik);
            PreKontrahent sgt = czytacz.PobierzDaneKontrahentaDlaSGT();
            Assert.Equal(new[] { new string('N', 49), nazwa, "12345678901234567890", "12345678901234567890", "", "" },
                new[] { sgt.Nazwa, sgt.NazwaPelna, sgt.NIP, sgt.Symbol, sgt.Ulica, sgt.KodPocztowy });
        }

        /// <summary>
        /// The XLS check accepts the serial-number workbook and rejects another one. A serial
        /// number keeps its inner spaces ("SN 001 002").
        /// </summary>
        [Fact]
        public void XlsNumerySeryjne()
        {
            CzytaczFakturCore czytacz = Czytacz(Efirma.XLS);
            Assert.True(czytacz.SprawdzPoprawnoscPliku(Plik("numery.xls")));
            Assert.False(czytacz.SprawdzPoprawnoscPliku(Plik("inne.xls")));
            DodatkoweInfoDokumentu info = czytacz.PobierzDodatkoweInfoDokumencie(Plik("numery.xls"));
            Assert.Equal("FX/9/2024", info.NumerFaktury);
            Assert.Equal(new[] { "P-100|PN-100|SN 001 002|Drukarka", "P-200|PN-200|SN777|Skaner" },
                info.TowaryZNumerami.Select(t => t.ProductId + "|" + t.PartNumber + "|" + t.NumerSeryjny + "|" + t.NazwaTowaru));
        }
    }
}
