using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace program
{
    /// <summary>
    /// Lista nagród (nex_loj_nagrody bez usuniętych). Przy typ = "wybierz" pokazuje tylko aktywne,
    /// bez Dodaj i Popraw, a dwuklik na wierszu ustawia ok = "tak" i zamyka okno; wywołujący
    /// czyta dataGridView1.CurrentRow.
    /// </summary>
    public class nagrody : Form
    {
        public DataGridView dataGridView1;
        public LinkLabel liDodaj;
        public LinkLabel liPopraw;
        public string polacz;
        public string typ = "";
        public string ok = "nie";
        private System.ComponentModel.IContainer components = null;

        public nagrody()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.liDodaj = new System.Windows.Forms.LinkLabel();
            this.liPopraw = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(12, 28);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(660, 320);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            // 
            // liDodaj
            // 
            this.liDodaj.AutoSize = true;
            this.liDodaj.Location = new System.Drawing.Point(12, 8);
            this.liDodaj.Name = "liDodaj";
            this.liDodaj.Size = new System.Drawing.Size(35, 13);
            this.liDodaj.TabIndex = 1;
            this.liDodaj.TabStop = true;
            this.liDodaj.Text = "Dodaj";
            this.liDodaj.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.liDodaj_LinkClicked);
            // 
            // liPopraw
            // 
            this.liPopraw.AutoSize = true;
            this.liPopraw.Location = new System.Drawing.Point(60, 8);
            this.liPopraw.Name = "liPopraw";
            this.liPopraw.Size = new System.Drawing.Size(42, 13);
            this.liPopraw.TabIndex = 2;
            this.liPopraw.TabStop = true;
            this.liPopraw.Text = "Popraw";
            this.liPopraw.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.liPopraw_LinkClicked);
            // 
            // nagrody
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 360);
            this.Controls.Add(this.liPopraw);
            this.Controls.Add(this.liDodaj);
            this.Controls.Add(this.dataGridView1);
            this.Name = "nagrody";
            this.Text = "Nagrody";
            this.Load += new System.EventHandler(this.nagrody_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void nagrody_Load(object sender, EventArgs e)
        {
            if (typ == "wybierz")
            {
                liDodaj.Visible = false;
                liPopraw.Visible = false;
            }
            wczytaj();
        }

        private void wczytaj()
        {
            try
            {
                string sql = "select nex_nag_symbol Symbol, nex_nag_nazwa Nazwa, nex_nag_opis Opis, nex_nag_pkt Punkty, nex_nag_aktywna Aktywna from nex_loj_nagrody where nex_nag_del = 0";
                // Do wyboru przy wydawaniu punktów tylko nagrody aktywne.
                if (typ == "wybierz")
                {
                    sql += " and nex_nag_aktywna = 1";
                }
                SqlDataAdapter dataAdapter = new SqlDataAdapter(sql + " order by nex_nag_symbol", polacz);
                DataTable dataTable = new DataTable();
                dataAdapter.Fill(dataTable);
                dataGridView1.DataSource = dataTable;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1 && typ == "wybierz")
            {
                ok = "tak";
                this.Close();
            }
        }

        private void liDodaj_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            nagrodyDodaj f = new nagrodyDodaj();
            f.polacz = polacz;
            f.btPopraw.Visible = false;
            f.ShowDialog();
            wczytaj();
        }

        private void liPopraw_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Poprawa znajduje nagrodę po symbolu, więc symbolu nie można zmienić.
                DataGridViewRow r = dataGridView1.CurrentRow;
                nagrodyDodaj f = new nagrodyDodaj();
                f.polacz = polacz;
                f.textSymbol.Text = r.Cells["Symbol"].Value.ToString();
                f.textSymbol.ReadOnly = true;
                f.textNazwa.Text = r.Cells["Nazwa"].Value.ToString();
                f.textOpis.Text = r.Cells["Opis"].Value.ToString();
                f.nrGranica.Value = Convert.ToDecimal(r.Cells["Punkty"].Value);
                f.chAktywna.Checked = Convert.ToInt32(r.Cells["Aktywna"].Value) == 1;
                f.btZapisz.Visible = false;
                f.ShowDialog();
                wczytaj();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
