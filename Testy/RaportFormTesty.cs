/*
 * Drives RaportForm through its grid. One test adds one row of each kind and checks each row's
 * number, cells and colours. The other checks that closing a shown report hides it without
 * disposing it.
 */
using System.Linq;
using System.Windows.Forms;
using Subiekt_excel_import;
using Xunit;

namespace Testy
{
    public class RaportFormTesty
    {
        [Fact]
        public void WierszeMajaNumerTresciIKolory()
        {
            using (RaportForm raport = new RaportForm())
            {
                raport.dodajInfoNaglowekBezKoloru("Numer", "FV/1");
                raport.dodajInfoKlienta("Dostawca", true);
                raport.dodajInfoTowaru("Towar", false, "uwaga");
                raport.dodajInfoPozycji("Pozycja", false, "zła ilość");
                raport.dodajInfoTwKh("Plik", "błąd");
                raport.dodajInfoDokument("FV/1", "Wczytano");
                DataGridView grid = (DataGridView)raport.Controls[0];
                // Each row is flattened to its cell values joined by '|', then its back and fore
                // colour names. For example, dodajInfoKlienta with true gives 'Dodano Kontrahenta'
                // on DarkGreen, and dodajInfoPozycji with false gives 'Nie wczytano' on DarkRed.
                Assert.Equal(new[]
                {
                    "1|Numer| |FV/1|White|Black",
                    "2|Dostawca|Dodano Kontrahenta||DarkGreen|White",
                    "3|Towar|Wczytano|uwaga|DarkOrange|White",
                    "4|Pozycja|Nie wczytano|zła ilość|DarkRed|White",
                    "5|Plik|Błąd|błąd|DarkRed|White",
                    "6|FV/1|Wczytano||DarkGreen|White"
                }, grid.Rows.Cast<DataGridViewRow>().Select(w => string.Join("|", w.Cells.Cast<DataGridViewCell>().Select(c => c.Value))
                    + "|" + w.DefaultCellStyle.BackColor.Name + "|" + w.DefaultCellStyle.ForeColor.Name));
            }
        }

        [Fact]
        public void ZamkniecieUkrywaOknoZamiastGoZwalniac()
        {
            using (RaportForm raport = new RaportForm())
            {
                // Showing the form first makes Close act on a visible window, so Visible being
                // false afterwards shows that Close hid it.
                raport.Show();
                raport.Close();
                Assert.False(raport.Visible);
                Assert.False(raport.IsDisposed);
            }
        }
    }
}
