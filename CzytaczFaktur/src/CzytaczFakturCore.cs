/*
 * Reads supplier invoice files in several layouts and turns them into import-ready objects:
 * product records (PreTowar), line positions (PrePozycja), a document header (PreDokument) and a
 * counterparty (PreKontrahent). XML is either checked against embedded XSD schemas, queried with
 * LINQ to XML or deserialized with XmlSerializer. Delimited text is read through GenericParsing,
 * and Excel sheets through OLE DB. Each public reader opens and parses the file on its own and
 * picks its branch from the format given to the constructor. The choice to preload the file as XML
 * is made separately on UstawieniaImportu.FirmaXML, so both must name the same format. The
 * counterparty accessors return the preKontrahent field, which only PobierzDaneDokumentu assigns,
 * so they must be called after it.
 */
using GenericParsing;
using PreObjects;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CzytaczFaktur
{
	public class CzytaczFakturCore
	{
		/// <summary>
		/// Format fixed at construction. It selects the branch in every reader except
		/// PobierzDodatkoweInfoDokumencie, which switches on UstawieniaImportu.FirmaXML instead.
		/// </summary>
		private Efirma firma;

		/// <summary>
		/// Replaced with a new list on each PobierzPreTowary call; the returned list is this same
		/// object.
		/// </summary>
		private List<PreTowar> preTowary;

		/// <summary>
		/// Replaced with a new list on each PobierzPrePozycje call and returned as is.
		/// </summary>
		private List<PrePozycja> preDanePozycji;

		/// <summary>
		/// Replaced on each PobierzDaneDokumentu call and returned as is.
		/// </summary>
		private PreDokument preDokument;

		/// <summary>
		/// Assigned only by PobierzDaneDokumentu, and only in branches that find seller or buyer
		/// data. Otherwise it keeps the value from an earlier call, or stays null on a fresh
		/// instance.
		/// </summary>
		private PreKontrahent preKontrahent;

		public CzytaczFakturCore(Efirma firma)
		{
			this.firma = firma;
		}

		/// <summary>
		/// Returns whether the file fits the layout expected for the format. Several formats return
		/// true without looking at the file. The two header-checked formats compare column names at
		/// fixed positions, the serializer format only checks that deserialization yields the root
		/// type, and the two schema formats run XSD validation. Exceptions from opening, parsing or
		/// indexing columns are not caught, so a bad file can throw instead of returning false.
		/// </summary>
		public bool SprawdzPoprawnoscPliku(string sciezkaPliku)
		{
			// Set from inside the validation callback, which captures this local; it is read only
			// after Validate returns.
			bool czyBylBlad = false;
			string tresc;
			XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();
			XDocument xDocument = null;
			DataTable dataTable = null;
			// The file is opened for every format, so a missing path throws here even for formats
			// that later return true. It is loaded as XML only when its last three characters
			// equal "xml" in any case: "a.XML" loads, while "a.csv" leaves xDocument null.
			using (FileStream fileStream = new FileStream(sciezkaPliku, FileMode.Open, FileAccess.Read))
			{
				if (sciezkaPliku.Substring(sciezkaPliku.Length - 3).ToLower() == "xml")
				{
					xDocument = XDocument.Load(fileStream);
				}
			}
			// Only the two schema cases leave the switch with break. Those, and any enum value
			// with no case, reach the validation below.
			switch (firma)
			{
			case Efirma.Nieokreslony:
				return true;
			case Efirma.Comarch_Optima:
				xmlSchemaSet.Add(null, XmlReader.Create(new StringReader(Schematy.xsdComarch_Optima)));
				break;
			case Efirma.ABC_Data:
				xmlSchemaSet.Add(null, XmlReader.Create(new StringReader(Schematy.xsdABC_Data)));
				break;
			case Efirma.XLS:
			{
				// Reads the first sheet. Column names at indices 1 to 4 must match exactly,
				// including case. Column 0 is not checked, and a sheet with fewer than five
				// columns throws instead of returning false.
				dataTable = XLStoDataTable(sciezkaPliku);
				string kolumnaFaktury = dataTable.Columns[1].ColumnName;
				string kolumnaProduktu = dataTable.Columns[2].ColumnName;
				string kolumnaPartNumber = dataTable.Columns[3].ColumnName;
				string kolumnaSN = dataTable.Columns[4].ColumnName;
				if (kolumnaFaktury == "InvoiceId" && kolumnaProduktu == "ProductId" && kolumnaPartNumber == "PartNumber" && kolumnaSN == "SN")
				{
					return true;
				}
				return false;
			}
			case Efirma.Qbiko:
			{
				// Header names are lowercased before comparison, so case does not matter. Index 14
				// accepts either of two serial-number labels. Indices 2, 5 and 6 are not checked,
				// and fewer than fifteen columns throws.
				dataTable = CSVtoDataTable(sciezkaPliku, ',', '"', "windows-1250");
				string kolumnaNumer = dataTable.Columns[0].ColumnName.ToLower();
				string kolumnaData = dataTable.Columns[1].ColumnName.ToLower();
				string kolumnaIdProduktu = dataTable.Columns[3].ColumnName.ToLower();
				string kolumnaOpis = dataTable.Columns[4].ColumnName.ToLower();
				string kolumnaMagazyn = dataTable.Columns[7].ColumnName.ToLower();
				if (kolumnaNumer == "numer faktury" && kolumnaData == "data" && kolumnaIdProduktu == "id produktu" && kolumnaOpis == "opis" && kolumnaMagazyn == "magazyn" && (dataTable.Columns[14].ColumnName.ToLower() == "sn" || dataTable.Columns[14].ColumnName.ToLower() == "numer seryjny"))
				{
					return true;
				}
				return false;
			}
			case Efirma.DK210:
			{
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(WaproSchemat.DocumentInvoice));
				WaproSchemat.DocumentInvoice documentInvoice = null;
				using (StreamReader textReader = new StreamReader(sciezkaPliku))
				{
					// The "as" cast yields null only when the deserialized root is not a
					// DocumentInvoice. Malformed or mismatched XML makes Deserialize throw rather
					// than return false.
					documentInvoice = xmlSerializer.Deserialize(textReader) as WaproSchemat.DocumentInvoice;
				}
				if (documentInvoice != null)
				{
					return true;
				}
				return false;
			}
			case Efirma.PromoNotesDedyk:
				return true;
			case Efirma.Csv:
				return true;
			case Efirma.PromoNotes:
				return true;
			}
			// Because a handler is supplied, Validate reports problems through the callback
			// instead of throwing. Any event, warning or error, marks the file as invalid.
			xDocument.Validate(xmlSchemaSet, delegate(object o, ValidationEventArgs e)
			{
				czyBylBlad = true;
				tresc = e.Message;
			});
			if (czyBylBlad)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds one PreTowar per product line. Prices are passed on as raw text through
		/// DodajCeneTowaru. Some branches keep only the first product for each Symbol. The
		/// dodawanie flag changes only the branch with Parent and Child product types. Formats with
		/// no case, such as XLS, return an empty list.
		/// </summary>
		public List<PreTowar> PobierzPreTowary(string sciezkaPliku, bool dodawanie = false)
		{
			XNamespace ns;
			preTowary = new List<PreTowar>();
			XDocument xDocument = null;
			DataTable dataTable = null;
			// The five listed formats are read as text, through OLE DB or through XmlSerializer;
			// every other format needs the file to be well-formed XML here.
			if (UstawieniaImportu.FirmaXML != Efirma.Qbiko && UstawieniaImportu.FirmaXML != Efirma.XLS && UstawieniaImportu.FirmaXML != Efirma.Csv && UstawieniaImportu.FirmaXML != Efirma.PromoNotes && UstawieniaImportu.FirmaXML != Efirma.DK210)
			{
				using (FileStream fileStream = new FileStream(sciezkaPliku, FileMode.Open, FileAccess.Read))
				{
					xDocument = XDocument.Load(fileStream);
				}
			}
			switch (firma)
			{
			case Efirma.Nieokreslony:
			{
				// Each ARTICLE is paired with the ART_SALE that contains it, so barcode and price
				// fields come from the sale element rather than from the article. The query is
				// deferred, so each Count() and ElementAt(j) call below enumerates it again.
				var artykuly = from artSale in xDocument.Descendants("ART_SALE")
					from art in artSale.Descendants("ARTICLE")
					select new
					{
						szItemID = art.Element("szItemID"),
						szDesc1 = art.Element("szDesc1"),
						szDescription = art.Element("szDescription"),
						szVatPrintCode = art.Element("szVatPrintCode"),
						dPieceQuantity = art.Element("dPieceQuantity"),
						dPieceContentsQuantity = art.Element("dPieceContentsQuantity"),
						szPackagePrintCode = art.Element("szPackagePrintCode"),
						szInputString = artSale.Element("szInputString"),
						dTotalDiscount = artSale.Element("dTotalDiscount"),
						dTaTotal = artSale.Element("dTaTotal"),
						dFinalMUPrice = artSale.Element("dFinalMUPrice"),
						dTaPrice = artSale.Element("dTaPrice"),
						dTaAveragePiecePriceDiscounted = artSale.Element("dTaAveragePiecePriceDiscounted"),
						szTaPricePriorityReceiptPrintCode = artSale.Element("szTaPricePriorityReceiptPrintCode"),
						dTaPiecePrice = artSale.Element("dTaPiecePrice"),
						dTaTotalContentOfPiece = artSale.Element("dTaTotalContentOfPiece")
					};
				for (int j = 0; j < artykuly.Count(); j++)
				{
					// szItemID, szDescription, szVatPrintCode, szPackagePrintCode and
					// dTaPiecePrice must exist, or .Value throws. szDesc1 and szInputString are
					// optional and default to "".
					string symbol = artykuly.ElementAt(j).szItemID.Value;
					string pkwiu = "";
					if (artykuly.ElementAt(j).szDesc1 != null)
					{
						pkwiu = artykuly.ElementAt(j).szDesc1.Value;
					}
					string nazwa = artykuly.ElementAt(j).szDescription.Value;
					string vat = artykuly.ElementAt(j).szVatPrintCode.Value;
					string jm = artykuly.ElementAt(j).szPackagePrintCode.Value;
					string kodKreskowy = "";
					if (artykuly.ElementAt(j).szInputString != null)
					{
						kodKreskowy = artykuly.ElementAt(j).szInputString.Value;
					}
					string cena = artykuly.ElementAt(j).dTaPiecePrice.Value;
					// Strips ",00" first, so "23,00" becomes "23". Then the single-letter codes
					// are mapped to rates, so "B" becomes "8". Any other text passes through
					// unchanged.
					vat = vat.Replace(",00", "");
					switch (vat)
					{
					case "A":
						vat = "23";
						break;
					case "B":
						vat = "8";
						break;
					case "C":
						vat = "0";
						break;
					case "D":
						vat = "5";
						break;
					}
					PreTowar preTowar = new PreTowar(Rodzaj.Product);
					preTowar.Symbol = symbol;
					preTowar.PKWiU = pkwiu;
					preTowar.Nazwa = nazwa;
					preTowar.Vat = vat;
					preTowar.JM = jm;
					preTowar.KodKreskowy = kodKreskowy;
					preTowar.DodajCeneTowaru(cena);
					preTowary.Add(preTowar);
				}
				break;
			}
			case Efirma.Comarch_Optima:
			{
				ns = "http://www.cdn.com.pl/optima/dokument";
				// The nested from clauses form a cross product of TOWAR, STAWKA_VAT and CENY
				// inside each POZYCJA. A position with one of each gives one product; a position
				// with two CENY elements gives two products with different prices; a position with
				// no STAWKA_VAT gives none.
				var pozycje = from pozycja in xDocument.Descendants(ns + "POZYCJA")
					from towar in pozycja.Descendants(ns + "TOWAR")
					from stawka in pozycja.Descendants(ns + "STAWKA_VAT")
					from ceny in pozycja.Descendants(ns + "CENY")
					select new
					{
						symbol = towar.Element(ns + "KOD"),
						nazwa = towar.Element(ns + "NAZWA"),
						EAN = towar.Element(ns + "EAN"),
						opis = towar.Element(ns + "OPIS"),
						vat = stawka.Element(ns + "STAWKA"),
						cena = ceny.Element(ns + "PO_RABACIE_PLN"),
						jm = pozycja.Element(ns + "JM")
					};
				for (int j = 0; j < pozycje.Count(); j++)
				{
					string symbol = pozycje.ElementAt(j).symbol.Value;
					string nazwa = pozycje.ElementAt(j).nazwa.Value;
					string vat = pozycje.ElementAt(j).vat.Value;
					string jm = pozycje.ElementAt(j).jm.Value;
					// KOD, NAZWA, STAKWA, JM, OPIS and PO_RABACIE_PLN must all exist, or .Value
					// throws; only EAN is optional.
					string opis = pozycje.ElementAt(j).opis.Value;
					string kodKreskowy = "";
					if (pozycje.ElementAt(j).EAN != null)
					{
						kodKreskowy = pozycje.ElementAt(j).EAN.Value;
					}
					string cena = pozycje.ElementAt(j).cena.Value;
					// Drops a ".00" suffix, so "23.00" becomes "23", while "8.50" stays as it is.
					vat = vat.Replace(".00", "");
					PreTowar preTowar = new PreTowar(Rodzaj.Product);
					preTowar.Symbol = symbol;
					preTowar.Nazwa = nazwa;
					preTowar.Vat = vat;
					preTowar.JM = jm;
					preTowar.KodKreskowy = kodKreskowy;
					preTowar.DodajCeneTowaru(cena);
					preTowar.Opis = opis;
					preTowary.Add(preTowar);
				}
				break;
			}
			case Efirma.ABC_Data:
			{
				ns = "http://gateway.systemb2b.com/schemas/InvoiceData";
				// One record per Line element, including the child lines of a set. ProductType
				// decides whether a line becomes a product, a set (Komplet) or is skipped.
				var linie = from line in xDocument.Descendants(ns + "Line")
					select new
					{
						symbolDostawcy = line.Element(ns + "ProductId"),
						symbol = line.Element(ns + "PartNumber"),
						nazwa = line.Element(ns + "ProductName"),
						productType = line.Element(ns + "ProductType"),
						ilosc = line.Element(ns + "Qty"),
						cena = line.Element(ns + "Price"),
						vat = line.Element(ns + "VatRate"),
						lp = line.Element(ns + "OrderLineNumber"),
						rodzic = line.Element(ns + "ParentOrderLineNumber"),
						opis = line.Element(ns + "Notices")
					};
				for (int j = 0; j < linie.Count(); j++)
				{
					string symbolDostawcy = linie.ElementAt(j).symbolDostawcy.Value;
					string symbol = linie.ElementAt(j).symbol.Value;
					string nazwa = linie.ElementAt(j).nazwa.Value;
					string typProduktu = linie.ElementAt(j).productType.Value;
					string cena = linie.ElementAt(j).cena.Value;
					string vat = linie.ElementAt(j).vat.Value;
					// The value is discarded; reading it only makes a line without OrderLineNumber
					// throw.
					_ = linie.ElementAt(j).lp.Value;
					string jm = "szt.";
					string opis = "";
					if (linie.ElementAt(j).opis != null)
					{
						opis = linie.ElementAt(j).opis.Value;
					}
					// VatRate is a fraction. "0.23" becomes "0,23", is parsed and multiplied by
					// 100.0m, giving 23.000 (decimal scales add: 2 + 1). The rate is stored as
					// that number's text with three decimals in the current culture.
					vat = (decimal.Parse(vat.Replace(".", ",")) * 100.0m).ToString();
					// When dodawanie is true, every line is kept, Parent lines become Komplet and
					// the supplier symbol is trimmed. When it is false, Child lines are dropped,
					// Parent lines become plain products and the supplier symbol is kept
					// untrimmed.
					if (dodawanie)
					{
						PreTowar preTowar = (typProduktu == "Parent") ? new PreTowar(Rodzaj.Komplet) : new PreTowar(Rodzaj.Product);
						preTowar.SymbolDostawcy = symbolDostawcy.Trim();
						preTowar.Symbol = symbol;
						preTowar.Nazwa = nazwa;
						preTowar.Vat = vat;
						preTowar.JM = jm;
						preTowar.DodajCeneTowaru(cena);
						preTowar.Opis = opis;
						preTowary.Add(preTowar);
					}
					else if (typProduktu != "Child")
					{
						PreTowar preTowar = new PreTowar(Rodzaj.Product);
						preTowar.SymbolDostawcy = symbolDostawcy;
						preTowar.Symbol = symbol;
						preTowar.Nazwa = nazwa;
						preTowar.Vat = vat;
						preTowar.JM = jm;
						preTowar.DodajCeneTowaru(cena);
						preTowar.Opis = opis;
						preTowary.Add(preTowar);
					}
				}
				// Komplet entries exist only when dodawanie is true. Each Parent line collects the
				// lines whose ParentOrderLineNumber equals its OrderLineNumber. Every Line must
				// carry ParentOrderLineNumber, or the filter throws on the first line without it.
				if (preTowary.Any((PreTowar pT) => pT.rodzaj == Rodzaj.Komplet))
				{
					var komplety = linie.Where((l) => l.productType.Value == "Parent");
					int i = 0;
					while (i < komplety.Count())
					{
						var skladniki = linie.Where((l) => l.rodzic.Value == komplety.ElementAt(i).lp.Value);
						decimal iloscKompletu = decimal.Parse(komplety.ElementAt(i).ilosc.Value.Replace(".", ","));
						// The set is found by matching its Symbol to the parent PartNumber, and
						// First takes the earliest. Parents that share a PartNumber all add their
						// components to that first entry.
						PreTowar komplet = preTowary.Where((PreTowar pT) => pT.Symbol == komplety.ElementAt(i).symbol.Value).First();
						for (int j = 0; j < skladniki.Count(); j++)
						{
							// Component symbols and quantities are added in pairs, so
							// SymboleSkladnikow and IloscSkladnikow stay aligned by index.
							decimal iloscSkladnika = decimal.Parse(skladniki.ElementAt(j).ilosc.Value.Replace(".", ","));
							komplet.SymboleSkladnikow.Add(skladniki.ElementAt(j).symbol.Value);
							if (iloscSkladnika > decimal.Zero)
							{
								// Stores the parent quantity divided by the component quantity. A
								// parent Qty of 2 with a component Qty of 6 stores 0.333...; a
								// component Qty of 0 or less stores 1.
								komplet.IloscSkladnikow.Add(iloscKompletu / iloscSkladnika);
							}
							else
							{
								komplet.IloscSkladnikow.Add(decimal.One);
							}
						}
						i++;
					}
				}
				if (dodawanie)
				{
					// Each Komplet met at index k is swapped with the current last entry. For [K,
					// P1, P2] the result is [P2, P1, K], so a single set ends up last. For [K1, P,
					// K2] the result is [K2, P, K1].
					for (int k = 0; k < preTowary.Count; k++)
					{
						if (preTowary[k].rodzaj == Rodzaj.Komplet)
						{
							PreTowar ostatni = preTowary[preTowary.Count - 1];
							preTowary[preTowary.Count - 1] = preTowary[k];
							preTowary[k] = ostatni;
						}
					}
				}
				break;
			}
			case Efirma.PromoNotesDedyk:
			{
				// Each Line-Item is joined with each CostsLine under the same Variant. One item
				// with three cost lines gives three products that share EAN and name, each with
				// the price of its own cost line.
				var koszty = from variant in xDocument.Descendants("Variant")
					from lineItem in variant.Descendants("Line-Item")
					from calculations in variant.Descendants("Calculations")
					from lineCalculations in calculations.Descendants("LineCalculations")
					from costs in lineCalculations.Descendants("Costs")
					from costsLine in costs.Descendants("CostsLine")
					select new
					{
						symbol = lineItem.Element("EAN"),
						nazwa = lineItem.Element("ItemDescription"),
						Quantity = costsLine.Element("Quantity"),
						CenaTw = costsLine.Element("Price"),
						WartoscNetto = costsLine.Element("Netto")
					};
				for (int j = 0; j < koszty.Count(); j++)
				{
					string symbol = koszty.ElementAt(j).symbol.Value;
					// The value is discarded; reading it only makes a cost line without Quantity
					// throw.
					_ = koszty.ElementAt(j).Quantity.Value;
					string cena = koszty.ElementAt(j).CenaTw.Value;
					PreTowar preTowar = new PreTowar(Rodzaj.Product);
					preTowar.Symbol = symbol;
					// This format gives only EAN and description here: the EAN is the symbol and the
					// description the name.
					preTowar.Nazwa = koszty.ElementAt(j).nazwa.Value;
					preTowar.DodajCeneTowaru(cena);
					preTowary.Add(preTowar);
				}
				break;
			}
			case Efirma.Qbiko:
			{
				// The header row becomes the column names, so Rows[0] is the first data row. The
				// loop starts at index 1 and does not read it. Columns: 3 symbol, 4 name, 5 price,
				// 11 barcode, 15 VAT.
				dataTable = CSVtoDataTable(sciezkaPliku, ',', '"', "windows-1250");
				for (int j = 1; j < dataTable.Rows.Count; j++)
				{
					PreTowar preTw = new PreTowar(Rodzaj.Product);
					preTw.Symbol = dataTable.Rows[j][3].ToString();
					preTw.Nazwa = dataTable.Rows[j][4].ToString();
					preTw.KodKreskowy = dataTable.Rows[j][11].ToString();
					preTw.DodajCeneTowaru(dataTable.Rows[j][5].ToString());
					preTw.Vat = dataTable.Rows[j][15].ToString();
					// Only the first row for each Symbol becomes a product; later rows with the
					// same symbol are dropped.
					if (!preTowary.Any((PreTowar pT) => pT.Symbol == preTw.Symbol))
					{
						preTowary.Add(preTw);
					}
				}
				break;
			}
			case Efirma.Csv:
			{
				// Colon-delimited with no header row, so every line is data. Column 5 sets the
				// kind: T product, U service, O fee, anything else product. Column 2 is used both
				// as symbol and as barcode.
				dataTable = CSVtoDataTable(sciezkaPliku, ':', '"', "windows-1250", false);
				for (int j = 0; j < dataTable.Rows.Count; j++)
				{
					PreTowar preTw = null;
					if (dataTable.Rows[j][5].ToString() == "T")
					{
						preTw = new PreTowar(Rodzaj.Product);
					}
					else if (dataTable.Rows[j][5].ToString() == "U")
					{
						preTw = new PreTowar(Rodzaj.Usluga);
					}
					else if (dataTable.Rows[j][5].ToString() == "O")
					{
						preTw = new PreTowar(Rodzaj.Oplata);
					}
					else
					{
						preTw = new PreTowar(Rodzaj.Product);
					}
					preTw.Symbol = dataTable.Rows[j][2].ToString();
					preTw.Nazwa = dataTable.Rows[j][4].ToString();
					preTw.KodKreskowy = dataTable.Rows[j][2].ToString();
					preTw.DodajCeneTowaru(dataTable.Rows[j][6].ToString());
					preTw.Vat = dataTable.Rows[j][10].ToString();
					preTw.JM = dataTable.Rows[j][8].ToString();
					if (!preTowary.Any((PreTowar pT) => pT.Symbol == preTw.Symbol))
					{
						preTowary.Add(preTw);
					}
				}
				break;
			}
			case Efirma.PromoNotes:
			{
				// Finds the first row whose column 0 reads "ilosclinii" in any case. Its column 1
				// gives how many following rows hold items. Without that marker the count stays 0
				// and the list is empty.
				dataTable = CSVtoDataTable(sciezkaPliku, ':', '"', "windows-1250", false);
				int iloscLinii = 0;
				int wierszNaglowka = 0;
				for (int j = 0; j < dataTable.Rows.Count; j++)
				{
					if (dataTable.Rows[j][0].ToString().ToLower() == "ilosclinii")
					{
						iloscLinii = int.Parse(dataTable.Rows[j][1].ToString());
						wierszNaglowka = j;
						break;
					}
				}
				int wiersz = wierszNaglowka + 1;
				for (int j = 0; j < iloscLinii; j++)
				{
					PreTowar preTw = new PreTowar(Rodzaj.Product);
					// Column 1 of an item row is a chain of brace-delimited fields, matched lazily
					// so that braces do not nest. The fields are 1 name, 2 symbol and barcode, 3
					// VAT, 4 unit, 7 price; fields 5 and 6 are skipped here.
					Match match = Regex.Match(dataTable.Rows[wiersz][1].ToString(), "\\{(.*?)\\}");
					// A row with no braced field produces no product, but the row counter still
					// moves on.
					if (match.Success)
					{
						preTw.Nazwa = match.Value.Replace("{", "").Replace("}", "");
						match = match.NextMatch();
						if (match.Success)
						{
							preTw.Symbol = match.Value.Replace("{", "").Replace("}", "");
							preTw.KodKreskowy = match.Value.Replace("{", "").Replace("}", "");
						}
						match = match.NextMatch();
						if (match.Success)
						{
							preTw.Vat = match.Value.Replace("{", "").Replace("}", "");
						}
						match = match.NextMatch();
						if (match.Success)
						{
							preTw.JM = match.Value.Replace("{", "").Replace("}", "");
						}
						// Three steps move from field 4 to field 7. For
						// "{Pen}{P1}{23}{szt}{a}{10}{2.50n}" the price text becomes "2.50".
						match = match.NextMatch();
						match = match.NextMatch();
						match = match.NextMatch();
						if (match.Success)
						{
							// Every lowercase "n" in the field is removed, not only a trailing
							// one.
							preTw.DodajCeneTowaru(match.Value.Replace("{", "").Replace("}", "").Replace("n", ""));
						}
						if (!preTowary.Any((PreTowar pT) => pT.Symbol == preTw.Symbol))
						{
							preTowary.Add(preTw);
						}
					}
					wiersz++;
				}
				break;
			}
			case Efirma.PromoNotesExcel:
			{
				// Elements are read with ?. here, so a missing element gives null instead of
				// throwing.
				var linie = from lineItem in xDocument.Descendants("Line-Item")
					select new
					{
						Symbol = lineItem.Element("SupplierItemCode"),
						EAN = lineItem.Element("EAN"),
						Nazwa = lineItem.Element("ItemDescription"),
						Quantity = lineItem.Element("InvoiceQuantity"),
						CenaTw = lineItem.Element("InvoiceUnitNetPrice"),
						Vat = lineItem.Element("TaxRate"),
						WartoscNetto = lineItem.Element("NetAmount")
					};
				for (int j = 0; j < linie.Count(); j++)
				{
					string symbol = linie.ElementAt(j).Symbol?.Value;
					string ean = linie.ElementAt(j).EAN?.Value;
					string nazwa = linie.ElementAt(j).Nazwa?.Value;
					string cena = linie.ElementAt(j).CenaTw?.Value;
					string vat = linie.ElementAt(j).Vat?.Value;
					PreTowar preTowar = new PreTowar(Rodzaj.Product)
					{
						Symbol = symbol,
						SymbolDostawcy = symbol,
						Nazwa = nazwa
					};
					preTowar.DodajCeneTowaru(cena);
					// A non-empty EAN becomes the barcode. It also becomes the Symbol when
					// SupplierItemCode is missing or empty. SymbolDostawcy was copied before that,
					// so it keeps the missing or empty code.
					if (ean != null && ean != "")
					{
						preTowar.KodKreskowy = ean;
						if (preTowar.Symbol == null || preTowar.Symbol == "")
						{
							preTowar.Symbol = ean;
						}
					}
					preTowar.Vat = vat;
					preTowary.Add(preTowar);
				}
				break;
			}
			case Efirma.DK210:
			{
				// Copies identity, unit and VAT from each InvoiceLines entry. No price is added
				// here; the unit price comes from PobierzPrePozycje.
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(WaproSchemat.DocumentInvoice));
				using (StreamReader textReader = new StreamReader(sciezkaPliku))
				{
					WaproSchemat.DocumentInvoice documentInvoice = xmlSerializer.Deserialize(textReader) as WaproSchemat.DocumentInvoice;
					foreach (WaproSchemat.Line invoiceLine in documentInvoice.InvoiceLines)
					{
						PreTowar preTowar = new PreTowar(Rodzaj.Product)
						{
							Symbol = invoiceLine.Detail.SupplierItemCode,
							KodKreskowy = invoiceLine.Detail.EAN,
							Nazwa = invoiceLine.Detail.Description,
							Opis = invoiceLine.Detail.Description,
							JM = invoiceLine.Detail.UnitOfMeasure,
							Vat = invoiceLine.Detail.TaxRate
						};
						preTowary.Add(preTowar);
					}
					break;
				}
			}
			case Efirma.Also:
			{
				// ProductId becomes the supplier symbol and PartNumber the symbol, with a fixed
				// unit. Price is turned to text with the current culture before it is passed on.
				// VAT is set on the position in PobierzPrePozycje.
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(AlsoSchemat.Xml2CSharp.Invoice));
				using (StreamReader textReader = new StreamReader(sciezkaPliku))
				{
					AlsoSchemat.Xml2CSharp.Invoice invoice = xmlSerializer.Deserialize(textReader) as AlsoSchemat.Xml2CSharp.Invoice;
					foreach (AlsoSchemat.Xml2CSharp.Line line in invoice.Lines.Line)
					{
						PreTowar preTowar = new PreTowar(Rodzaj.Product)
						{
							SymbolDostawcy = line.ProductId,
							Symbol = line.PartNumber,
							Nazwa = line.ProductName,
							Opis = line.Notices,
							JM = "szt."
						};
						preTowar.DodajCeneTowaru(line.Price.ToString());
						preTowary.Add(preTowar);
					}
					break;
				}
			}
			}
			// Only text and sheet branches create a table, so this is null for XML formats.
			if (dataTable != null)
			{
				dataTable.Dispose();
			}
			return preTowary;
		}

		/// <summary>
		/// Builds one PrePozycja per line with quantity, prices and values. Most branches turn dots
		/// into commas before decimal.Parse, so "12.50" is parsed as "12,50"; this relies on a
		/// current culture that uses a comma separator. How the list pairs with the product list
		/// depends on the branch, because filtering and merging differ between them.
		/// </summary>
		public List<PrePozycja> PobierzPrePozycje(string sciezkaPliku)
		{
			XNamespace ns;
			preDanePozycji = new List<PrePozycja>();
			XDocument xDocument = null;
			DataTable dataTable = null;
			// Unlike PobierzPreTowary, the serializer format with DocumentInvoice is not excluded,
			// so its file is also loaded as XML here before being deserialized.
			if (UstawieniaImportu.FirmaXML != Efirma.Qbiko && UstawieniaImportu.FirmaXML != Efirma.XLS && UstawieniaImportu.FirmaXML != Efirma.Csv && UstawieniaImportu.FirmaXML != Efirma.PromoNotes)
			{
				using (FileStream fileStream = new FileStream(sciezkaPliku, FileMode.Open, FileAccess.Read))
				{
					xDocument = XDocument.Load(fileStream);
				}
			}
			switch (firma)
			{
			case Efirma.Nieokreslony:
			{
				var artykuly = from artSale in xDocument.Descendants("ART_SALE")
					from art in artSale.Descendants("ARTICLE")
					select new
					{
						szItemID = art.Element("szItemID"),
						szDesc1 = art.Element("szDesc1"),
						szDescription = art.Element("szDescription"),
						szVatPrintCode = art.Element("szVatPrintCode"),
						dPieceQuantity = art.Element("dPieceQuantity"),
						dPieceContentsQuantity = art.Element("dPieceContentsQuantity"),
						szPackagePrintCode = art.Element("szPackagePrintCode"),
						szInputString = artSale.Element("szInputString"),
						dTotalDiscount = artSale.Element("dTotalDiscount"),
						dQuantityEntry = artSale.Element("dQuantityEntry"),
						dTaTotal = artSale.Element("dTaTotal"),
						dMeasurementEntry1 = artSale.Element("dMeasurementEntry1"),
						dFinalMUPrice = artSale.Element("dFinalMUPrice"),
						dTaPrice = artSale.Element("dTaPrice"),
						dTaAveragePiecePriceDiscounted = artSale.Element("dTaAveragePiecePriceDiscounted"),
						szTaPricePriorityReceiptPrintCode = artSale.Element("szTaPricePriorityReceiptPrintCode"),
						dTaPiecePrice = artSale.Element("dTaPiecePrice"),
						dTaTotalContentOfPiece = artSale.Element("dTaTotalContentOfPiece")
					};
				// Quantity: dQuantityEntry is a multiplier that defaults to 1. With an entry of 3
				// and dPieceQuantity 2 the quantity is 6. When dMeasurementEntry1 is also present
				// it replaces that result, so 1.5 gives 4.5.
				for (int j = 0; j < artykuly.Count(); j++)
				{
					PrePozycja prePozycja = new PrePozycja();
					decimal mnoznik = decimal.One;
					decimal iloscSztuk = default(decimal);
					decimal ilosc = default(decimal);
					if (artykuly.ElementAt(j).dQuantityEntry != null)
					{
						mnoznik = decimal.Parse(artykuly.ElementAt(j).dQuantityEntry.Value.Replace(".", ","));
					}
					if (artykuly.ElementAt(j).dPieceQuantity != null)
					{
						iloscSztuk = decimal.Parse(artykuly.ElementAt(j).dPieceQuantity.Value.Replace(".", ","));
						ilosc = mnoznik * iloscSztuk;
					}
					if (artykuly.ElementAt(j).dMeasurementEntry1 != null)
					{
						ilosc = decimal.Parse(artykuly.ElementAt(j).dMeasurementEntry1.Value.Replace(".", ",")) * mnoznik;
					}
					if (artykuly.ElementAt(j).dTaPiecePrice != null)
					{
						prePozycja.CenaNettoPrzedRabatem = decimal.Parse(artykuly.ElementAt(j).dTaPiecePrice.Value.Replace(".", ","));
					}
					// When both prices exist, dTaAveragePiecePriceDiscounted overwrites
					// dTaPiecePrice, because it is assigned second.
					if (artykuly.ElementAt(j).dTaAveragePiecePriceDiscounted != null)
					{
						prePozycja.CenaNettoPrzedRabatem = decimal.Parse(artykuly.ElementAt(j).dTaAveragePiecePriceDiscounted.Value.Replace(".", ","));
					}
					prePozycja.Ilosc = ilosc;
					preDanePozycji.Add(prePozycja);
				}
				break;
			}
			case Efirma.Comarch_Optima:
			{
				ns = "http://www.cdn.com.pl/optima/dokument";
				// No STAWKA_VAT join here, so a position is a TOWAR × CENY pair. A POZYCJA without
				// STAWKA_VAT still gives a position here although PobierzPreTowary gives no
				// product for it.
				var pozycje = from pozycja in xDocument.Descendants(ns + "POZYCJA")
					from towar in pozycja.Descendants(ns + "TOWAR")
					from ceny in pozycja.Descendants(ns + "CENY")
					select new
					{
						symbol = towar.Element(ns + "KOD"),
						cenaPoczatkowa = ceny.Element(ns + "POCZATKOWA_WAL_DOKUMENTU"),
						cenaPoRabacie = ceny.Element(ns + "PO_RABACIE_PLN"),
						wartoscNetto = pozycja.Element(ns + "WARTOSC_NETTO"),
						wartoscBrutto = pozycja.Element(ns + "WARTOSC_BRUTTO"),
						ilosc = pozycja.Element(ns + "ILOSC")
					};
				for (int j = 0; j < pozycje.Count(); j++)
				{
					PrePozycja prePozycja = new PrePozycja();
					if (pozycje.ElementAt(j).ilosc != null)
					{
						prePozycja.Ilosc = decimal.Parse(pozycje.ElementAt(j).ilosc.Value.Replace(".", ","));
					}
					if (pozycje.ElementAt(j).cenaPoczatkowa != null)
					{
						prePozycja.CenaNettoPrzedRabatem = decimal.Parse(pozycje.ElementAt(j).cenaPoczatkowa.Value.Replace(".", ","));
					}
					if (pozycje.ElementAt(j).cenaPoRabacie != null && pozycje.ElementAt(j).cenaPoczatkowa != null)
					{
						prePozycja.CenaNettoPoRabacie = decimal.Parse(pozycje.ElementAt(j).cenaPoRabacie.Value.Replace(".", ","));
						// The discount percent is computed from both prices: 100 before and 80
						// after gives (1 - 0.8) * 100 = 20. A starting price of 0 makes the
						// division throw.
						prePozycja.RabatProcent = (decimal.One - prePozycja.CenaNettoPoRabacie / prePozycja.CenaNettoPrzedRabatem) * 100.0m;
					}
					if (pozycje.ElementAt(j).wartoscNetto != null)
					{
						prePozycja.WartoscCalejPozycjiNettoZRabatem = decimal.Parse(pozycje.ElementAt(j).wartoscNetto.Value.Replace(".", ","));
					}
					if (pozycje.ElementAt(j).wartoscBrutto != null)
					{
						prePozycja.WartoscCalejPozycjiBruttoZRabatem = decimal.Parse(pozycje.ElementAt(j).wartoscBrutto.Value.Replace(".", ","));
					}
					preDanePozycji.Add(prePozycja);
				}
				break;
			}
			case Efirma.ABC_Data:
			{
				ns = "http://gateway.systemb2b.com/schemas/InvoiceData";
				var linie = from line in xDocument.Descendants(ns + "Line")
					select new
					{
						productType = line.Element(ns + "ProductType"),
						ilosc = line.Element(ns + "Qty"),
						cenaJM = line.Element(ns + "Price"),
						wartosc = line.Element(ns + "Value")
					};
				for (int j = 0; j < linie.Count(); j++)
				{
					// Child lines are always skipped, which matches PobierzPreTowary when
					// dodawanie is false. Price goes to the after-discount unit price.
					if (linie.ElementAt(j).productType.Value != "Child")
					{
						PrePozycja prePozycja = new PrePozycja();
						if (linie.ElementAt(j).ilosc != null)
						{
							prePozycja.Ilosc = decimal.Parse(linie.ElementAt(j).ilosc.Value.Replace(".", ","));
						}
						if (linie.ElementAt(j).cenaJM != null)
						{
							prePozycja.CenaNettoPoRabacie = decimal.Parse(linie.ElementAt(j).cenaJM.Value.Replace(".", ","));
						}
						if (linie.ElementAt(j).wartosc != null)
						{
							prePozycja.WartoscCalejPozycjiNettoZRabatem = decimal.Parse(linie.ElementAt(j).wartosc.Value.Replace(".", ","));
						}
						preDanePozycji.Add(prePozycja);
					}
				}
				break;
			}
			case Efirma.PromoNotesDedyk:
			{
				// Takes every CostsLine in the document without the Variant or Line-Item join that
				// PobierzPreTowary uses.
				var koszty = from cost in xDocument.Descendants("CostsLine")
					select new
					{
						ilosc = cost.Element("Quantity"),
						cenaJM = cost.Element("Price"),
						wartosc = cost.Element("Netto"),
						transport = cost.Element("Postal")
					};
				for (int j = 0; j < koszty.Count(); j++)
				{
					try
					{
						PrePozycja prePozycja = new PrePozycja();
						if (koszty.ElementAt(j).ilosc != null)
						{
							// Spaces are removed as well, so "1 234.50" is parsed as "1234,50".
							prePozycja.Ilosc = decimal.Parse(koszty.ElementAt(j).ilosc.Value.Replace(".", ",").Replace(" ", ""));
						}
						if (koszty.ElementAt(j).cenaJM != null)
						{
							prePozycja.CenaNettoPoRabacie = decimal.Parse(koszty.ElementAt(j).cenaJM.Value.Replace(".", ",").Replace(" ", ""));
						}
						if (koszty.ElementAt(j).wartosc != null)
						{
							prePozycja.WartoscCalejPozycjiNettoZRabatem = decimal.Parse(koszty.ElementAt(j).wartosc.Value.Replace(".", ",").Replace(" ", ""));
						}
						// Transport is set only when Postal exists and its text is not exactly
						// "0"; a value such as "0.00" is still parsed.
						if (koszty.ElementAt(j).transport != null && koszty.ElementAt(j).transport.Value != "0")
						{
							prePozycja.KosztTransportuPozycjiPromonotesDedyk = decimal.Parse(koszty.ElementAt(j).transport.Value.Replace(".", ",").Replace(" ", ""));
						}
						preDanePozycji.Add(prePozycja);
					}
					catch
					{
					}
				}
				break;
			}
			case Efirma.Qbiko:
			{
				dataTable = CSVtoDataTable(sciezkaPliku, ',', '"', "windows-1250");
				for (int j = 1; j < dataTable.Rows.Count; j++)
				{
					PrePozycja prePozycja = null;
					// Rows that follow each other with the same product ID in column 3 are merged
					// into one position by adding the column 6 quantity. With data rows X, A1 qty
					// 1, A1 qty 2, B2 qty 1 the result is A1 qty 3 and B2 qty 1. The sequence A1,
					// B2, A1 gives three positions.
					if (dataTable.Rows[j - 1][3].ToString() == dataTable.Rows[j][3].ToString())
					{
						prePozycja = preDanePozycji.LastOrDefault();
						if (prePozycja != null)
						{
							// In the merge branch, a quantity that cannot be parsed is ignored
							// instead of raising an error.
							int ilosc;
							if (int.TryParse(dataTable.Rows[j][6].ToString(), out ilosc))
							{
								prePozycja.Ilosc += ilosc;
							}
						}
					}
					else
					{
						// A new position takes the delivery code (column 14), the price (column 5)
						// and the gross value (column 17) only from the first row of its run. Its
						// quantity must be an integer, or the import stops with an exception.
						prePozycja = new PrePozycja();
						int ilosc;
						if (int.TryParse(dataTable.Rows[j][6].ToString(), out ilosc))
						{
							prePozycja.Ilosc += ilosc;
						}
						else
						{
							throw new Exception("Błąd odczytu ilości (" + dataTable.Rows[j][6].ToString() + " nie jest liczbą całkowitą");
						}
						prePozycja.KodDostawy = dataTable.Rows[j][14].ToString();
						prePozycja.CenaNettoPrzedRabatem = decimal.Parse(dataTable.Rows[j][5].ToString().Replace(".", ","));
						prePozycja.WartoscCalejPozycjiBruttoZRabatem = decimal.Parse(dataTable.Rows[j][17].ToString().Replace(".", ","));
						preDanePozycji.Add(prePozycja);
					}
				}
				break;
			}
			case Efirma.Csv:
			{
				// Same colon layout as in PobierzPreTowary: column 9 is a decimal quantity and
				// column 6 the price. There is no check for duplicate symbols here, so a repeated
				// symbol gives one product but two positions.
				dataTable = CSVtoDataTable(sciezkaPliku, ':', '"', "windows-1250", false);
				for (int j = 0; j < dataTable.Rows.Count; j++)
				{
					PrePozycja prePozycja = new PrePozycja();
					decimal ilosc;
					if (decimal.TryParse(dataTable.Rows[j][9].ToString().Replace(".", ","), out ilosc))
					{
						prePozycja.Ilosc += ilosc;
					}
					else
					{
						throw new Exception("Błąd odczytu ilości (" + dataTable.Rows[j][9].ToString() + " nie jest liczbą");
					}
					prePozycja.CenaNettoPrzedRabatem = decimal.Parse(dataTable.Rows[j][6].ToString().Replace(".", ","));
					preDanePozycji.Add(prePozycja);
				}
				break;
			}
			case Efirma.PromoNotes:
			{
				dataTable = CSVtoDataTable(sciezkaPliku, ':', '"', "windows-1250", false);
				int iloscLinii = 0;
				int wierszNaglowka = 0;
				for (int j = 0; j < dataTable.Rows.Count; j++)
				{
					if (dataTable.Rows[j][0].ToString().ToLower() == "ilosclinii")
					{
						iloscLinii = int.Parse(dataTable.Rows[j][1].ToString());
						wierszNaglowka = j;
						break;
					}
				}
				int wiersz = wierszNaglowka + 1;
				// Uses the same row search as PobierzPreTowary. Here the first match plus five
				// steps lands on field 6, the quantity, and the next step on field 7, the price.
				// Rows without a field 6 add no position.
				for (int j = 0; j < iloscLinii; j++)
				{
					PrePozycja prePozycja = new PrePozycja();
					Match match = Regex.Match(dataTable.Rows[wiersz][1].ToString(), "\\{(.*?)\\}");
					match = match.NextMatch();
					match = match.NextMatch();
					match = match.NextMatch();
					match = match.NextMatch();
					match = match.NextMatch();
					if (match.Success)
					{
						prePozycja.Ilosc = decimal.Parse(match.Value.Replace("{", "").Replace("}", "").Replace(".", ","));
						match = match.NextMatch();
						if (match.Success)
						{
							// For price text "{2.50n}" the braces and "n" are removed, the dot
							// becomes a comma, and 2.50 is parsed.
							prePozycja.CenaNettoPrzedRabatem = decimal.Parse(match.Value.Replace("{", "").Replace("}", "").Replace("n", "")
								.Replace(".", ","));
						}
						preDanePozycji.Add(prePozycja);
					}
					wiersz++;
				}
				break;
			}
			case Efirma.PromoNotesExcel:
			{
				// InvoiceQuantity, InvoiceUnitNetPrice and NetAmount fill the position; each is
				// optional and leaves its default when missing.
				var linie = from lineItem in xDocument.Descendants("Line-Item")
					select new
					{
						Symbol = lineItem.Element("SupplierItemCode"),
						EAN = lineItem.Element("EAN"),
						Nazwa = lineItem.Element("ItemDescription"),
						Quantity = lineItem.Element("InvoiceQuantity"),
						CenaTw = lineItem.Element("InvoiceUnitNetPrice"),
						Vat = lineItem.Element("TaxRate"),
						WartoscNetto = lineItem.Element("NetAmount")
					};
				for (int j = 0; j < linie.Count(); j++)
				{
					PrePozycja prePozycja = new PrePozycja();
					if (linie.ElementAt(j).Quantity != null)
					{
						prePozycja.Ilosc = decimal.Parse(linie.ElementAt(j).Quantity.Value.Replace(".", ","));
					}
					if (linie.ElementAt(j).CenaTw != null)
					{
						prePozycja.CenaNettoPoRabacie = decimal.Parse(linie.ElementAt(j).CenaTw.Value.Replace(".", ","));
					}
					if (linie.ElementAt(j).WartoscNetto != null)
					{
						prePozycja.WartoscCalejPozycjiNettoZRabatem = decimal.Parse(linie.ElementAt(j).WartoscNetto.Value.Replace(".", ","));
					}
					preDanePozycji.Add(prePozycja);
				}
				break;
			}
			case Efirma.DK210:
			{
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(WaproSchemat.DocumentInvoice));
				using (StreamReader textReader = new StreamReader(sciezkaPliku))
				{
					WaproSchemat.DocumentInvoice documentInvoice = xmlSerializer.Deserialize(textReader) as WaproSchemat.DocumentInvoice;
					foreach (WaproSchemat.Line invoiceLine in documentInvoice.InvoiceLines)
					{
						// Quantity, after-discount unit price and net amount come straight from
						// the typed Detail, without text parsing.
						PrePozycja prePozycja = new PrePozycja
						{
							Ilosc = invoiceLine.Detail.Quantity.Value,
							CenaNettoPoRabacie = invoiceLine.Detail.UnitPriceAfterDiscount.Value,
							WartoscCalejPozycjiNettoZRabatem = invoiceLine.Detail.NetAmount.Value
						};
						preDanePozycji.Add(prePozycja);
					}
					break;
				}
			}
			case Efirma.Also:
			{
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(AlsoSchemat.Xml2CSharp.Invoice));
				using (StreamReader textReader = new StreamReader(sciezkaPliku))
				{
					AlsoSchemat.Xml2CSharp.Invoice invoice = xmlSerializer.Deserialize(textReader) as AlsoSchemat.Xml2CSharp.Invoice;
					foreach (AlsoSchemat.Xml2CSharp.Line line in invoice.Lines.Line)
					{
						PrePozycja prePozycja = new PrePozycja
						{
							Ilosc = line.Qty,
							CenaNettoPoRabacie = line.Price,
							WartoscCalejPozycjiNettoZRabatem = line.Value
						};
						// The VAT rate goes through PobierzVat as text, using the current
						// culture's form of the number.
						prePozycja.StawkaVat = prePozycja.PobierzVat(line.VatRate.ToString());
						preDanePozycji.Add(prePozycja);
					}
					break;
				}
			}
			}
			if (dataTable != null)
			{
				dataTable.Dispose();
			}
			return preDanePozycji;
		}

		/// <summary>
		/// Fills the document header and, as a side effect, preKontrahent. Only the first matching
		/// header, seller or buyer element is read. Fixed-width date texts are sliced into year,
		/// month and day and built with the DateTime constructor, so a malformed date throws.
		/// </summary>
		public PreDokument PobierzDaneDokumentu(string sciezkaPliku)
		{
			XNamespace ns;
			preDokument = new PreDokument();
			XDocument xDocument = null;
			DataTable dataTable = null;
			if (UstawieniaImportu.FirmaXML != Efirma.Qbiko && UstawieniaImportu.FirmaXML != Efirma.XLS && UstawieniaImportu.FirmaXML != Efirma.Csv && UstawieniaImportu.FirmaXML != Efirma.PromoNotes)
			{
				using (FileStream fileStream = new FileStream(sciezkaPliku, FileMode.Open, FileAccess.Read))
				{
					xDocument = XDocument.Load(fileStream);
				}
			}
			switch (firma)
			{
			case Efirma.Nieokreslony:
			{
				// The first HEADOFFICE gives the seller, with a fixed literal symbol. szDate is
				// sliced as characters 0–3 year, 4–5 month, 6–7 day.
				var centrale = from p in xDocument.Descendants("HEADOFFICE")
					select new
					{
						nip = p.Element("szHeadOfficeCompanyTaxNmbr"),
						nazwa = p.Element("szHeadOfficePartyAddressDescription"),
						ulica = p.Element("szHeadOfficePartyAddressStreetName"),
						miasto = p.Element("szHeadOfficePartyAddressCityName"),
						kodPocztowy = p.Element("szHeadOfficePartyAddressPostalLocationZipCode")
					};
				var naglowki = from d in xDocument.Descendants("HEADER")
					select new
					{
						data = d.Element("szDate")
					};
				var faktury = from d in xDocument.Descendants("INVOICE_ID")
					select new
					{
						nrFV = d.Element("szInvoiceIDPDF")
					};
				var magazyny = from w in xDocument.Descendants("EXT_STORE")
					select new
					{
						miasto = w.Element("szExternalStorePartyAddressCityName")
					};
				// Once a NIP is found, the name, street, city and postal code elements must also
				// exist, or .Value throws.
				if (centrale.Count() > 0 && centrale.ElementAt(0).nip != null)
				{
					preKontrahent = new PreKontrahent();
					preKontrahent.Symbol = "MAKRO";
					preKontrahent.NIP = centrale.ElementAt(0).nip.Value;
					preKontrahent.Nazwa = centrale.ElementAt(0).nazwa.Value;
					preKontrahent.Ulica = centrale.ElementAt(0).ulica.Value;
					preKontrahent.Miejscowosc = centrale.ElementAt(0).miasto.Value;
					preKontrahent.KodPocztowy = centrale.ElementAt(0).kodPocztowy.Value;
				}
				if (naglowki.Count() > 0 && naglowki.ElementAt(0).data != null)
				{
					string data = naglowki.ElementAt(0).data.Value;
					string rok = data.Substring(0, 4);
					string miesiac = data.Substring(4, 2);
					string dzien = data.Substring(6, 2);
					DateTime dataWystawienia = new DateTime(int.Parse(rok), int.Parse(miesiac), int.Parse(dzien));
					preDokument.DataWystawienia = dataWystawienia;
					preDokument.Data = dataWystawienia;
				}
				// The external store city is used both as the place of entry and as the place of
				// issue.
				if (magazyny.Count() > 0 && magazyny.ElementAt(0).miasto != null)
				{
					preDokument.MiejsceWprowadzenia = magazyny.ElementAt(0).miasto.Value;
					preDokument.MiejsceWydania = magazyny.ElementAt(0).miasto.Value;
				}
				if (faktury.Count() > 0 && faktury.ElementAt(0).nrFV != null)
				{
					preDokument.NumerDokumentu = faktury.ElementAt(0).nrFV.Value;
				}
				break;
			}
			case Efirma.Comarch_Optima:
			{
				ns = "http://www.cdn.com.pl/optima/dokument";
				// Each SPRZEDAWCA is paired with each ADRES under it; the seller name is also used
				// as the symbol.
				var sprzedawcy = from p in xDocument.Descendants(ns + "SPRZEDAWCA")
					from adres in p.Descendants(ns + "ADRES")
					select new
					{
						nip = p.Element(ns + "NIP"),
						nazwa = p.Element(ns + "NAZWA"),
						ulica = adres.Element(ns + "ULICA"),
						miasto = adres.Element(ns + "MIASTO"),
						kodPocztowy = adres.Element(ns + "KOD_POCZTOWY"),
						kraj = adres.Element(ns + "KRAJ")
					};
				var daty = from d in xDocument.Descendants(ns + "NAGLOWEK")
					select new
					{
						dataWystawienia = d.Element(ns + "DATA_WYSTAWIENIA"),
						dataDokumentu = d.Element(ns + "DATA_DOKUMENTU")
					};
				var numery = from d in xDocument.Descendants(ns + "NAGLOWEK")
					select new
					{
						nrFV = d.Element(ns + "NUMER_PELNY")
					};
				if (sprzedawcy.Count() > 0 && sprzedawcy.ElementAt(0).nip != null)
				{
					preKontrahent = new PreKontrahent();
					preKontrahent.Symbol = sprzedawcy.ElementAt(0).nazwa.Value;
					preKontrahent.NIP = sprzedawcy.ElementAt(0).nip.Value;
					preKontrahent.Nazwa = sprzedawcy.ElementAt(0).nazwa.Value;
					preKontrahent.Ulica = sprzedawcy.ElementAt(0).ulica.Value;
					preKontrahent.Miejscowosc = sprzedawcy.ElementAt(0).miasto.Value;
					preKontrahent.KodPocztowy = sprzedawcy.ElementAt(0).kodPocztowy.Value;
					preKontrahent.Kraj = sprzedawcy.ElementAt(0).kraj.Value;
				}
				if (daty.Count() > 0 && daty.ElementAt(0).dataWystawienia != null)
				{
					// The date text is read at offsets 0, 5 and 8, so any time part after the day
					// is ignored.
					string data = daty.ElementAt(0).dataWystawienia.Value;
					string rok = data.Substring(0, 4);
					string miesiac = data.Substring(5, 2);
					string dzien = data.Substring(8, 2);
					DateTime dataWystawienia = new DateTime(int.Parse(rok), int.Parse(miesiac), int.Parse(dzien));
					preDokument.DataWystawienia = dataWystawienia;
					preDokument.Data = dataWystawienia;
				}
				if (numery.Count() > 0 && numery.ElementAt(0).nrFV != null)
				{
					preDokument.NumerDokumentu = numery.ElementAt(0).nrFV.Value;
				}
				break;
			}
			case Efirma.ABC_Data:
			{
				ns = "http://gateway.systemb2b.com/schemas/InvoiceData";
				// The seller name doubles as the symbol. The invoice date is sliced like the other
				// dashed dates.
				var sprzedawcy = from seller in xDocument.Descendants(ns + "Seller")
					select new
					{
						nazwa = seller.Element(ns + "Name"),
						ulica = seller.Element(ns + "Address"),
						kodPocztowy = seller.Element(ns + "PostalCode"),
						miasto = seller.Element(ns + "City"),
						nip = seller.Element(ns + "TaxId")
					};
				var daty = from d in xDocument.Descendants(ns + "Header")
					select new
					{
						dataWystawienia = d.Element(ns + "InvoiceDate"),
						dataSprzedazy = d.Element(ns + "SaleDate"),
						terminPlatnosci = d.Element(ns + "DueDate")
					};
				var numery = from d in xDocument.Descendants(ns + "Header")
					select new
					{
						nrFV = d.Element(ns + "InvoiceId")
					};
				if (sprzedawcy.Count() > 0 && sprzedawcy.ElementAt(0).nip != null)
				{
					preKontrahent = new PreKontrahent();
					preKontrahent.Symbol = sprzedawcy.ElementAt(0).nazwa.Value;
					preKontrahent.NIP = sprzedawcy.ElementAt(0).nip.Value;
					preKontrahent.Nazwa = sprzedawcy.ElementAt(0).nazwa.Value;
					preKontrahent.Ulica = sprzedawcy.ElementAt(0).ulica.Value;
					preKontrahent.Miejscowosc = sprzedawcy.ElementAt(0).miasto.Value;
					preKontrahent.KodPocztowy = sprzedawcy.ElementAt(0).kodPocztowy.Value;
				}
				if (daty.Count() > 0 && daty.ElementAt(0).dataWystawienia != null)
				{
					string data = daty.ElementAt(0).dataWystawienia.Value;
					string rok = data.Substring(0, 4);
					string miesiac = data.Substring(5, 2);
					string dzien = data.Substring(8, 2);
					DateTime dataWystawienia = new DateTime(int.Parse(rok), int.Parse(miesiac), int.Parse(dzien));
					preDokument.DataWystawienia = dataWystawienia;
					preDokument.Data = dataWystawienia;
					// Payment terms are the whole days from the issue date to DueDate, truncated:
					// a due date 14 days later gives 14. A missing or unparsable DueDate leaves
					// the terms unset without any error.
					try
					{
						DateTime dataPlatnosci = DateTime.Parse(daty.ElementAt(0).terminPlatnosci.Value);
						preDokument.TerminPlatnosci = (int)dataPlatnosci.Subtract(preDokument.Data.Value).TotalDays;
					}
					catch (Exception)
					{
					}
				}
				if (numery.Count() > 0 && numery.ElementAt(0).nrFV != null)
				{
					preDokument.NumerDokumentu = numery.ElementAt(0).nrFV.Value;
				}
				break;
			}
			case Efirma.PromoNotesDedyk:
			{
				// This layout takes the Buyer, not the seller, as the counterparty, with ILN as
				// its symbol. Postal code and country come from the first Document element.
				var kupujacy = from ip in xDocument.Descendants("Invoice-Parties")
					from buyer in ip.Descendants("Buyer")
					select new
					{
						symbol = buyer.Element("ILN"),
						nip = buyer.Element("TaxID"),
						nazwa = buyer.Element("Name"),
						ulica = buyer.Element("StreetAndNumber"),
						miasto = buyer.Element("CityName")
					};
				var naglowki = from invoiceHeader in xDocument.Descendants("Invoice-Header")
					select new
					{
						numer = invoiceHeader.Element("InvoiceNumber"),
						data = invoiceHeader.Element("InvoiceDate"),
						waluta = invoiceHeader.Element("InvoiceCurrency"),
						terminPlatnosci = invoiceHeader.Element("InvoicePaymentTerms")
					};
				var zamowienia = from order in xDocument.Descendants("Order")
					select new
					{
						numerBuyer = order.Element("BuyerOrderNumber")
					};
				var dokumenty = from document in xDocument.Descendants("Document")
					select new
					{
						kraj = document.Element("DocumentBCountry"),
						kodPocztowy = document.Element("DocumentBCode")
					};
				var podsumowaniaVat = from taxSummaryLine in xDocument.Descendants("Tax-Summary-Line")
					select new
					{
						vatSuma = taxSummaryLine.Element("TaxAmount"),
						nettoSuma = taxSummaryLine.Element("TaxableBasis")
					};
				if (kupujacy.Count() > 0 && kupujacy.ElementAt(0).nip != null)
				{
					preKontrahent = new PreKontrahent();
					preKontrahent.Symbol = kupujacy.ElementAt(0).symbol.Value;
					preKontrahent.NIP = kupujacy.ElementAt(0).nip.Value;
					preKontrahent.Nazwa = kupujacy.ElementAt(0).nazwa.Value;
					preKontrahent.Ulica = kupujacy.ElementAt(0).ulica.Value;
					preKontrahent.Miejscowosc = kupujacy.ElementAt(0).miasto.Value;
					// Once a Document element is present, DocumentBCode and DocumentBCountry must
					// exist, or .Value throws.
					if (dokumenty.Count() > 0)
					{
						if (dokumenty.ElementAt(0).kodPocztowy.Value != null)
						{
							preKontrahent.KodPocztowy = dokumenty.ElementAt(0).kodPocztowy.Value;
						}
						if (dokumenty.ElementAt(0).kraj.Value != null)
						{
							preKontrahent.Kraj = dokumenty.ElementAt(0).kraj.Value;
						}
					}
				}
				if (naglowki.Count() > 0)
				{
					if (naglowki.ElementAt(0).data != null)
					{
						// Day-first layout: characters 0–1 day, 3–4 month, 6–9 year. Any
						// separators at positions 2 and 5 are skipped.
						string data = naglowki.ElementAt(0).data.Value;
						string rok = data.Substring(6, 4);
						string miesiac = data.Substring(3, 2);
						string dzien = data.Substring(0, 2);
						DateTime dataWystawienia = new DateTime(int.Parse(rok), int.Parse(miesiac), int.Parse(dzien));
						preDokument.DataWystawienia = dataWystawienia;
						preDokument.Data = dataWystawienia;
					}
					if (naglowki.ElementAt(0).terminPlatnosci != null)
					{
						// The raw payment-terms text is passed to PodajTermin.
						preDokument.PodajTermin(naglowki.ElementAt(0).terminPlatnosci.Value);
					}
					if (naglowki.ElementAt(0).waluta != null)
					{
						preDokument.Waluta = naglowki.ElementAt(0).waluta.Value;
					}
					if (naglowki.ElementAt(0).numer != null)
					{
						// The invoice number goes to OrgNumerDokument, while NumerDokumentu gets
						// the buyer's order number below.
						preDokument.OrgNumerDokument = naglowki.ElementAt(0).numer.Value;
					}
				}
				if (zamowienia.Count() > 0 && zamowienia.ElementAt(0).numerBuyer != null)
				{
					preDokument.NumerDokumentu = zamowienia.ElementAt(0).numerBuyer.Value;
				}
				// Only the first Tax-Summary-Line is read; once TaxAmount is present, TaxableBasis
				// must also exist.
				if (podsumowaniaVat.Count() > 0 && podsumowaniaVat.ElementAt(0).vatSuma != null)
				{
					preDokument.VatRazem = decimal.Parse(podsumowaniaVat.ElementAt(0).vatSuma.Value.Replace(".", ","));
					preDokument.NettoRazem = decimal.Parse(podsumowaniaVat.ElementAt(0).nettoSuma.Value.Replace(".", ","));
				}
				break;
			}
			case Efirma.Qbiko:
				// The counterparty is built from fixed literals rather than from the file. Date
				// and number come from data row 1, columns 1 and 0, the same row index the other
				// readers start at for this layout.
				dataTable = CSVtoDataTable(sciezkaPliku, ',', '"', "windows-1250");
				preKontrahent = new PreKontrahent();
				preKontrahent.Symbol = "action sa";
				preKontrahent.NIP = "5271107221";
				preKontrahent.NazwaPelna = "ACTION S.A.";
				preKontrahent.Nazwa = "ACTION S.A.";
				preKontrahent.Miejscowosc = "Piaseczno";
				preKontrahent.KodPocztowy = "05-500";
				preKontrahent.Ulica = "ul. Dawidowska 10";
				preDokument.WczytajDate(dataTable.Rows[1][1].ToString());
				preDokument.OrgNumerDokument = dataTable.Rows[1][0].ToString();
				preDokument.NumerDokumentu = dataTable.Rows[1][0].ToString();
				break;
			case Efirma.Csv:
				// Colon layout without a header: row 2 column 0 gives the counterparty symbol, and
				// row 0 column 1 holds an eight-digit date sliced as year, month, day.
				dataTable = CSVtoDataTable(sciezkaPliku, ':', '"', "windows-1250", false);
				preKontrahent = new PreKontrahent();
				preKontrahent.Symbol = dataTable.Rows[2][0].ToString();
				try
				{
					string rok = dataTable.Rows[0][1].ToString().Substring(0, 4);
					string miesiac = dataTable.Rows[0][1].ToString().Substring(4, 2);
					string dzien = dataTable.Rows[0][1].ToString().Substring(6, 2);
					DateTime dataWystawienia = new DateTime(int.Parse(rok), int.Parse(miesiac), int.Parse(dzien));
					preDokument.DataWystawienia = dataWystawienia;
				}
				catch (Exception ex)
				{
					// Only the original message is kept; the new exception has no inner exception.
					throw new Exception("Błąd odczytu daty: " + ex.Message);
				}
				// Row 0 column 11 gives the document number.
				preDokument.NumerDokumentu = dataTable.Rows[0][11].ToString();
				break;
			case Efirma.PromoNotes:
				// Fixed row positions, all in column 1: 2 number, 3 date (day first), 7 name and
				// symbol, 8 street, 9 postal code, 10 city, 12 NIP. Any shift in the file layout
				// moves every field.
				dataTable = CSVtoDataTable(sciezkaPliku, ':', '"', "windows-1250", false);
				preKontrahent = new PreKontrahent();
				preKontrahent.Symbol = dataTable.Rows[7][1].ToString();
				preKontrahent.Nazwa = dataTable.Rows[7][1].ToString();
				preKontrahent.Ulica = dataTable.Rows[8][1].ToString();
				preKontrahent.KodPocztowy = dataTable.Rows[9][1].ToString();
				preKontrahent.Miejscowosc = dataTable.Rows[10][1].ToString();
				preKontrahent.NIP = dataTable.Rows[12][1].ToString();
				try
				{
					string rok = dataTable.Rows[3][1].ToString().Substring(6, 4);
					string miesiac = dataTable.Rows[3][1].ToString().Substring(3, 2);
					string dzien = dataTable.Rows[3][1].ToString().Substring(0, 2);
					DateTime dataWystawienia = new DateTime(int.Parse(rok), int.Parse(miesiac), int.Parse(dzien));
					preDokument.DataWystawienia = dataWystawienia;
				}
				catch (Exception ex)
				{
					throw new Exception("Błąd odczytu daty: " + ex.Message);
				}
				preDokument.NumerDokumentu = dataTable.Rows[2][1].ToString();
				break;
			case Efirma.DK210:
			{
				WaproSchemat.DocumentInvoice documentInvoice = null;
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(WaproSchemat.DocumentInvoice));
				using (StreamReader textReader = new StreamReader(sciezkaPliku))
				{
					documentInvoice = xmlSerializer.Deserialize(textReader) as WaproSchemat.DocumentInvoice;
					// The seller TaxID serves as both symbol and NIP, and the invoice date as both
					// issue and receipt date.
					preKontrahent = new PreKontrahent
					{
						Symbol = documentInvoice.InvoiceParties.Seller.Company.TaxID,
						Nazwa = documentInvoice.InvoiceParties.Seller.Company.Name,
						NIP = documentInvoice.InvoiceParties.Seller.Company.TaxID
					};
					preDokument.DataWystawienia = documentInvoice.InvoiceHeader.InvoiceDate;
					preDokument.DataOtrzymania = documentInvoice.InvoiceHeader.InvoiceDate;
					preDokument.DataZakonczeniaDostawy = documentInvoice.InvoiceHeader.SalesDate;
					preDokument.DataPlatnosci = documentInvoice.InvoiceHeader.PaymentDueDate;
					preDokument.NumerDokumentu = documentInvoice.InvoiceHeader.Number;
					preDokument.TerminPlatnosci = documentInvoice.InvoiceHeader.PaymentTerms;
					preDokument.FormaPlatnosci = documentInvoice.InvoiceHeader.PaymentName;
				}
				break;
			}
			case Efirma.Also:
			{
				AlsoSchemat.Xml2CSharp.Invoice invoice = null;
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(AlsoSchemat.Xml2CSharp.Invoice));
				using (StreamReader textReader = new StreamReader(sciezkaPliku))
				{
					invoice = xmlSerializer.Deserialize(textReader) as AlsoSchemat.Xml2CSharp.Invoice;
					// Every "PL" in the TaxId is removed, so "PL123" becomes "123"; a null TaxId
					// stays null.
					preKontrahent = new PreKontrahent
					{
						Symbol = invoice.Header.Seller.TaxId?.Replace("PL", ""),
						Nazwa = invoice.Header.Seller.Name,
						NIP = invoice.Header.Seller.TaxId?.Replace("PL", "")
					};
					preDokument.DataWystawienia = invoice.Header.InvoiceDate;
					preDokument.DataOtrzymania = invoice.Header.InvoiceDate;
					preDokument.DataZakonczeniaDostawy = invoice.Header.SaleDate;
					preDokument.DataPlatnosci = invoice.Header.DueDate;
					preDokument.NumerDokumentu = invoice.Header.InvoiceId;
					// Payment terms are the whole days between the invoice date and the due date,
					// for example 30.
					preDokument.TerminPlatnosci = invoice.Header.DueDate.Subtract(invoice.Header.InvoiceDate).Days;
					preDokument.FormaPlatnosci = invoice.Header.PaymentMethod;
				}
				break;
			}
			case Efirma.PromoNotesExcel:
			{
				// The seller name doubles as the symbol. All three dates are sliced at offsets 0,
				// 5 and 8.
				var sprzedawcy = from p in xDocument.Descendants("Seller")
					select new
					{
						nip = p.Element("TaxID"),
						nazwa = p.Element("Name"),
						ulica = p.Element("StreetAndNumber"),
						miasto = p.Element("CityName"),
						kodPocztowy = p.Element("PostalCode")
					};
				var naglowki = from dok in xDocument.Descendants("Invoice-Header")
					select new
					{
						numerFV = dok.Element("InvoiceNumber"),
						dataWystawienia = dok.Element("InvoiceDate"),
						dataSprzedazy = dok.Element("SalesDate"),
						waluta = dok.Element("InvoiceCurrency"),
						dataPlatnosci = dok.Element("InvoicePaymentDueDate"),
						terminPlatnosci = dok.Element("InvoicePaymentTerms")
					};
				if (sprzedawcy.Count() > 0 && sprzedawcy.ElementAt(0).nip != null)
				{
					preKontrahent = new PreKontrahent();
					preKontrahent.Symbol = sprzedawcy.ElementAt(0).nazwa.Value;
					preKontrahent.NIP = sprzedawcy.ElementAt(0).nip.Value;
					preKontrahent.Nazwa = sprzedawcy.ElementAt(0).nazwa.Value;
					preKontrahent.Ulica = sprzedawcy.ElementAt(0).ulica.Value;
					preKontrahent.Miejscowosc = sprzedawcy.ElementAt(0).miasto.Value;
					preKontrahent.KodPocztowy = sprzedawcy.ElementAt(0).kodPocztowy.Value;
				}
				if (naglowki.Count() > 0)
				{
					if (naglowki.ElementAt(0).dataWystawienia != null)
					{
						string data = naglowki.ElementAt(0).dataWystawienia.Value;
						string rok = data.Substring(0, 4);
						string miesiac = data.Substring(5, 2);
						string dzien = data.Substring(8, 2);
						DateTime dataWystawienia = new DateTime(int.Parse(rok), int.Parse(miesiac), int.Parse(dzien));
						preDokument.DataWystawienia = dataWystawienia;
						preDokument.Data = dataWystawienia;
					}
					// SalesDate, when present, overwrites the Data that was just set from the
					// invoice date; DataWystawienia keeps the invoice date.
					if (naglowki.ElementAt(0).dataSprzedazy != null)
					{
						string data = naglowki.ElementAt(0).dataSprzedazy.Value;
						string rok = data.Substring(0, 4);
						string miesiac = data.Substring(5, 2);
						string dzien = data.Substring(8, 2);
						DateTime dataSprzedazy = new DateTime(int.Parse(rok), int.Parse(miesiac), int.Parse(dzien));
						preDokument.Data = dataSprzedazy;
					}
					if (naglowki.ElementAt(0).numerFV != null)
					{
						preDokument.NumerDokumentu = naglowki.ElementAt(0).numerFV.Value;
					}
					if (naglowki.ElementAt(0).dataPlatnosci != null)
					{
						string data = naglowki.ElementAt(0).dataPlatnosci.Value;
						string rok = data.Substring(0, 4);
						string miesiac = data.Substring(5, 2);
						string dzien = data.Substring(8, 2);
						DateTime dataPlatnosci = new DateTime(int.Parse(rok), int.Parse(miesiac), int.Parse(dzien));
						preDokument.DataPlatnosci = dataPlatnosci;
					}
				}
				break;
			}
			}
			if (dataTable != null)
			{
				dataTable.Dispose();
			}
			return preDokument;
		}

		/// <summary>
		/// Collects serial numbers per product. For formats other than the spreadsheet and the
		/// comma CSV, the file is loaded as XML, the result is discarded and null is returned; a
		/// malformed file throws there.
		/// </summary>
		public DodatkoweInfoDokumentu PobierzDodatkoweInfoDokumencie(string sciezkaPliku)
		{
			DataTable dataTable = null;
			if (UstawieniaImportu.FirmaXML != Efirma.Qbiko && UstawieniaImportu.FirmaXML != Efirma.XLS)
			{
				using (FileStream fileStream = new FileStream(sciezkaPliku, FileMode.Open, FileAccess.Read))
				{
					XDocument.Load(fileStream);
				}
			}
			switch (UstawieniaImportu.FirmaXML)
			{
			case Efirma.XLS:
			{
				dataTable = XLStoDataTable(sciezkaPliku);
				DodatkoweInfoDokumentu dodatkoweInfoDokumentu = new DodatkoweInfoDokumentu();
				// Every sheet row adds an entry. NumerFaktury is overwritten on each row, so the
				// value from the last row is kept.
				for (int i = 0; i < dataTable.Rows.Count; i++)
				{
					InfoTowaruNaDokumencie infoTowaruNaDokumencie = new InfoTowaruNaDokumencie();
					if (dataTable.Rows[i][2] != null)
					{
						infoTowaruNaDokumencie.ProductId = dataTable.Rows[i][2].ToString();
						infoTowaruNaDokumencie.PartNumber = dataTable.Rows[i][3].ToString();
						infoTowaruNaDokumencie.NumerSeryjny = dataTable.Rows[i][4].ToString();
						infoTowaruNaDokumencie.NazwaTowaru = dataTable.Rows[i][5].ToString();
						dodatkoweInfoDokumentu.NumerFaktury = dataTable.Rows[i][1].ToString();
						// Runs of spaces in the serial number are collapsed: "AB   CD" becomes "AB
						// CD".
						while (infoTowaruNaDokumencie.NumerSeryjny.Contains("  "))
						{
							infoTowaruNaDokumencie.NumerSeryjny = infoTowaruNaDokumencie.NumerSeryjny.Replace("  ", " ");
						}
					}
					dodatkoweInfoDokumentu.TowaryZNumerami.Add(infoTowaruNaDokumencie);
				}
				if (dataTable != null)
				{
					dataTable.Dispose();
				}
				return dodatkoweInfoDokumentu;
			}
			case Efirma.Qbiko:
			{
				dataTable = CSVtoDataTable(sciezkaPliku, ',', '"', "windows-1250");
				DodatkoweInfoDokumentu dodatkoweInfoDokumentu = new DodatkoweInfoDokumentu();
				for (int j = 1; j < dataTable.Rows.Count; j++)
				{
					InfoTowaruNaDokumencie infoTowaruNaDokumencie = new InfoTowaruNaDokumencie();
					string numerSeryjny = dataTable.Rows[j][14].ToString();
					// Rows with an empty serial number, or one reading "brak sn" in any case, are
					// skipped. Like the other readers of this layout, the loop starts at index 1.
					if (numerSeryjny != "" && numerSeryjny.ToLower() != "brak sn")
					{
						infoTowaruNaDokumencie.ProductId = dataTable.Rows[j][3].ToString();
						infoTowaruNaDokumencie.NumerSeryjny = numerSeryjny;
						infoTowaruNaDokumencie.NazwaTowaru = dataTable.Rows[j][4].ToString();
						dodatkoweInfoDokumentu.TowaryZNumerami.Add(infoTowaruNaDokumencie);
					}
				}
				if (dataTable != null)
				{
					dataTable.Dispose();
				}
				// The invoice number is taken from data row 1, column 0.
				dodatkoweInfoDokumentu.NumerFaktury = dataTable.Rows[1][0].ToString();
				return dodatkoweInfoDokumentu;
			}
			default:
				return null;
			}
		}

		/// <summary>
		/// Prepares the counterparty found by PobierzDaneDokumentu for the SGT target and returns
		/// the same object; it throws if no counterparty was set.
		/// </summary>
		public PreKontrahent PobierzDaneKontrahentaDlaSGT()
		{
			preKontrahent.PrzygotujDoZapisuDlaSGT();
			return preKontrahent;
		}

		/// <summary>
		/// Same as the SGT variant, but it prepares the counterparty for the NEXO target.
		/// </summary>
		public PreKontrahent PobierzDaneKontrahentaDlaNEXO()
		{
			preKontrahent.PrzygotujDoZapisuDlaNEXO();
			return preKontrahent;
		}

		/// <summary>
		/// Reads the first table listed in the OLE DB schema through the Jet provider. HDR=YES
		/// makes the first sheet row the column names, and IMEX=1 reads mixed-type columns as text.
		/// </summary>
		private DataTable XLStoDataTable(string source)
		{
			OleDbConnectionStringBuilder connectionStringBuilder = new OleDbConnectionStringBuilder();
			connectionStringBuilder.Provider = "Microsoft.Jet.OleDb.4.0";
			connectionStringBuilder.DataSource = source;
			connectionStringBuilder["Extended Properties"] = "Excel 8.0;HDR=YES;IMEX=1";
			using (OleDbConnection oleDbConnection = new OleDbConnection(connectionStringBuilder.ConnectionString))
			{
				oleDbConnection.Open();
				string nazwaArkusza = oleDbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null).Rows[0]["TABLE_NAME"].ToString();
				OleDbDataAdapter oleDbDataAdapter = new OleDbDataAdapter("select * from [" + nazwaArkusza + "]", oleDbConnection);
				DataSet dataSet = new DataSet();
				// The bracketed sheet name is used as the DataSet table key, and the table is
				// looked up under that same key.
				oleDbDataAdapter.Fill(dataSet, "[" + nazwaArkusza + "]");
				oleDbConnection.Close();
				return dataSet.Tables["[" + nazwaArkusza + "]"];
			}
		}

		/// <summary>
		/// Parses a delimited file into a DataTable with the given column delimiter, text qualifier
		/// and encoding name. With firstRowHeader false, every line is a data row and columns are
		/// reached only by index.
		/// </summary>
		private DataTable CSVtoDataTable(string path, char column, char text, string kodowanie = "utf-8", bool firstRowHeader = true)
		{
			DataTable dataTable;
			using (GenericParserAdapter genericParserAdapter = new GenericParserAdapter(path))
			{
				genericParserAdapter.MaxBufferSize = 98000;
				genericParserAdapter.MaxRows = 0;
				Encoding encoding = Encoding.GetEncoding(kodowanie);
				// The data source is set again with the explicit encoding, so the code page passed
				// by the callers is used.
				genericParserAdapter.SetDataSource(path, encoding);
				genericParserAdapter.ColumnDelimiter = column;
				genericParserAdapter.TextQualifier = text;
				genericParserAdapter.FirstRowHasHeader = firstRowHeader;
				// The table is built while the adapter is open and is returned after the adapter
				// is disposed.
				dataTable = genericParserAdapter.GetDataTable();
			}
			return dataTable;
		}
	}
}
