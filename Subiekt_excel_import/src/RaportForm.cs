/*
 * Shows an import report as a read-only four-column grid of number, name, status and description.
 * Each dodajInfo method appends one row, numbers it from rowIndex and colours it by outcome:
 * green, orange when warning or error text is attached, red for failure, plain white for headers.
 * It then repaints at once. Closing only hides the window, so rows build up across showings of the
 * same instance.
 */
using System.Windows.Forms;

namespace Subiekt_excel_import
{
  public class RaportForm : Form
  {
    private System.ComponentModel.IContainer components = null;
    private DataGridView dataGridView1;
    private DataGridViewTextBoxColumn ColumnLp;
    private DataGridViewTextBoxColumn ColumnNazwa;
    private DataGridViewTextBoxColumn ColumnStatus;
    private DataGridViewTextBoxColumn Opis;

    /// <summary>
    /// Next row number, starting at 1. rowIndex - 1 is also the grid index of the row just added;
    /// this holds because users cannot add or delete rows and only these methods add them.
    /// </summary>
    private int rowIndex = 1;
    /// <summary>
    /// Created once from the inherited status-cell font of the first styled row and shared by all
    /// later rows; disposed in Dispose.
    /// </summary>
    private System.Drawing.Font czcionkaPogrubiona;
    private System.Drawing.Font czcionkaZwykla;

    public RaportForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The row is orange when trescBledu is given and green otherwise; the status text comes from
    /// the caller.
    /// </summary>
    public void dodajInfoDokument(string dokument, string status, string trescBledu = null)
    {
      dataGridView1.Rows.Add(rowIndex.ToString(), dokument, status, trescBledu);

      if (trescBledu == null)
      {
        dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.BackColor = System.Drawing.Color.DarkGreen;
      }
      else
      {
        dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.BackColor = System.Drawing.Color.DarkOrange;
      }
      dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.ForeColor = System.Drawing.Color.White;
      // The ?? with assignment builds the bold font only on first use; later rows reuse that one
      // instance instead of allocating a font per row.
      dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.Font = czcionkaPogrubiona ?? (czcionkaPogrubiona = new System.Drawing.Font(dataGridView1.Rows[rowIndex - 1].Cells[2].InheritedStyle.Font, System.Drawing.FontStyle.Bold));
      // Refresh repaints the grid immediately, so the new row is visible without waiting for the
      // message loop to paint.
      dataGridView1.Refresh();
      rowIndex++;
    }

    /// <summary>
    /// Colour here follows wczytano alone: a non-null trescBledu still gives a green row when
    /// wczytano is true.
    /// </summary>
    public void dodajInfoPozycji(string nazwaTw, bool wczytano, string trescBledu = null)
    {
      if (wczytano)
      {
        dataGridView1.Rows.Add(rowIndex.ToString(), nazwaTw, "Wczytano", trescBledu);
        dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.BackColor = System.Drawing.Color.DarkGreen;
      }
      else
      {
        dataGridView1.Rows.Add(rowIndex.ToString(), nazwaTw, "Nie wczytano", trescBledu);
        dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.BackColor = System.Drawing.Color.DarkRed;
      }
      dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.ForeColor = System.Drawing.Color.White;
      dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.Font = czcionkaPogrubiona ?? (czcionkaPogrubiona = new System.Drawing.Font(dataGridView1.Rows[rowIndex - 1].Cells[2].InheritedStyle.Font, System.Drawing.FontStyle.Bold));
      dataGridView1.Refresh();
      rowIndex++;
    }

    /// <summary>
    /// The status says whether the item was added or only read; the row is orange whenever warning
    /// text is present, whatever dodano is.
    /// </summary>
    public void dodajInfoTowaru(string nazwaTw, bool dodano, string trescWarningow = null)
    {
      if (dodano)
      {
        dataGridView1.Rows.Add(rowIndex.ToString(), nazwaTw, "Dodano towar", trescWarningow);
      }
      else
      {
        dataGridView1.Rows.Add(rowIndex.ToString(), nazwaTw, "Wczytano", trescWarningow);
      }
      if (trescWarningow == null)
      {
        dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.BackColor = System.Drawing.Color.DarkGreen;
      }
      else
      {
        dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.BackColor = System.Drawing.Color.DarkOrange;
      }

      dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.ForeColor = System.Drawing.Color.White;
      dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.Font = czcionkaPogrubiona ?? (czcionkaPogrubiona = new System.Drawing.Font(dataGridView1.Rows[rowIndex - 1].Cells[2].InheritedStyle.Font, System.Drawing.FontStyle.Bold));
      dataGridView1.Refresh();
      rowIndex++;
    }

    /// <summary>
    /// Same colouring rule as dodajInfoTowaru, with its own status texts.
    /// </summary>
    public void dodajInfoKlienta(string nazwaKh, bool dodano, string trescWarningow = null)
    {
      if (dodano)
      {
        dataGridView1.Rows.Add(rowIndex.ToString(), nazwaKh, "Dodano Kontrahenta", trescWarningow);
      }
      else
      {
        dataGridView1.Rows.Add(rowIndex.ToString(), nazwaKh, "Wczytano Kontrahenta", trescWarningow);
      }
      if (trescWarningow == null)
      {
        dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.BackColor = System.Drawing.Color.DarkGreen;
      }
      else
      {
        dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.BackColor = System.Drawing.Color.DarkOrange;
      }
      dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.ForeColor = System.Drawing.Color.White;
      dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.Font = czcionkaPogrubiona ?? (czcionkaPogrubiona = new System.Drawing.Font(dataGridView1.Rows[rowIndex - 1].Cells[2].InheritedStyle.Font, System.Drawing.FontStyle.Bold));
      dataGridView1.Refresh();
      rowIndex++;
    }

    /// <summary>
    /// Always a red "Błąd" row; error text is expected here rather than optional.
    /// </summary>
    public void dodajInfoTwKh(string nazwaTwKh, string trescBledu)
    {
      dataGridView1.Rows.Add(rowIndex.ToString(), nazwaTwKh, "Błąd",trescBledu);
      dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.BackColor = System.Drawing.Color.DarkRed;
      dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.ForeColor = System.Drawing.Color.White;
      dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.Font = czcionkaPogrubiona ?? (czcionkaPogrubiona = new System.Drawing.Font(dataGridView1.Rows[rowIndex - 1].Cells[2].InheritedStyle.Font, System.Drawing.FontStyle.Bold));
      dataGridView1.Refresh();
      rowIndex++;
    }

    /// <summary>
    /// A neutral row with regular black-on-white text and a single-space status, still numbered
    /// like the others.
    /// </summary>
    public void dodajInfoNaglowekBezKoloru(string opis, string tresc)
    {
      dataGridView1.Rows.Add(rowIndex.ToString(), opis, " ", tresc);

      dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.BackColor = System.Drawing.Color.White;
      dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
      dataGridView1.Rows[rowIndex - 1].DefaultCellStyle.Font = czcionkaZwykla ?? (czcionkaZwykla = new System.Drawing.Font(dataGridView1.Rows[rowIndex - 1].Cells[2].InheritedStyle.Font, System.Drawing.FontStyle.Regular));
      dataGridView1.Refresh();
      rowIndex++;
    }

    /// <summary>
    /// Cancelling the close and hiding keeps the form and its rows for a later Show.
    /// </summary>
    private void RaportForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      e.Cancel = true;
      this.Hide();
    }

    /// <summary>
    /// Each font is null if no row of its kind was ever added, hence the null-conditional calls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      if (disposing)
      {
        czcionkaPogrubiona?.Dispose();
        czcionkaZwykla?.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The grid is read-only and edited only by code, has no row headers, and the first two columns
    /// cannot be sorted. FillWeight values 15:130:70:80 split the width in that ratio.
    /// </summary>
    private void InitializeComponent()
    {
      this.dataGridView1 = new System.Windows.Forms.DataGridView();
      this.ColumnLp = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColumnNazwa = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColumnStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Opis = new System.Windows.Forms.DataGridViewTextBoxColumn();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
      this.SuspendLayout();
      // 
      // dataGridView1
      // 
      this.dataGridView1.AllowUserToAddRows = false;
      this.dataGridView1.AllowUserToDeleteRows = false;
      this.dataGridView1.AllowUserToResizeRows = false;
      this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnLp,
            this.ColumnNazwa,
            this.ColumnStatus,
            this.Opis});
      this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
      this.dataGridView1.Location = new System.Drawing.Point(0, 0);
      this.dataGridView1.MultiSelect = false;
      this.dataGridView1.Name = "dataGridView1";
      this.dataGridView1.ReadOnly = true;
      this.dataGridView1.RowHeadersVisible = false;
      this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
      this.dataGridView1.ShowEditingIcon = false;
      this.dataGridView1.Size = new System.Drawing.Size(644, 480);
      this.dataGridView1.TabIndex = 0;
      // 
      // ColumnLp
      // 
      this.ColumnLp.FillWeight = 15F;
      this.ColumnLp.HeaderText = "Lp.";
      this.ColumnLp.Name = "ColumnLp";
      this.ColumnLp.ReadOnly = true;
      this.ColumnLp.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // ColumnNazwa
      // 
      this.ColumnNazwa.FillWeight = 130F;
      this.ColumnNazwa.HeaderText = "Nazwa";
      this.ColumnNazwa.Name = "ColumnNazwa";
      this.ColumnNazwa.ReadOnly = true;
      this.ColumnNazwa.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // ColumnStatus
      // 
      this.ColumnStatus.FillWeight = 70F;
      this.ColumnStatus.HeaderText = "Status";
      this.ColumnStatus.Name = "ColumnStatus";
      this.ColumnStatus.ReadOnly = true;
      // 
      // Opis
      // 
      this.Opis.FillWeight = 80F;
      this.Opis.HeaderText = "Opis";
      this.Opis.Name = "Opis";
      this.Opis.ReadOnly = true;
      // 
      // RaportForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(644, 480);
      this.Controls.Add(this.dataGridView1);
      this.Name = "RaportForm";
      this.ShowIcon = false;
      this.Text = "Okno raportu";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RaportForm_FormClosing);
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
