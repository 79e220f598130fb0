using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace program
{
    /// <summary>
    /// Okno główne: programy lojalnościowe (nex_loj_grupy), nagrody i klienci programu.
    /// </summary>
    public class Form1 : Form
    {
        public DataGridView dataGridView1;
        public LinkLabel liDodaj;
        public LinkLabel liPopraw;
        public Button btNagrody;
        public Button btKlienci;
        public string polacz;
        private System.ComponentModel.IContainer components = null;

        public Form1()
        {
            InitializeComponent();
            polacz = program.Properties.Settings.Default.polacz;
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
            this.btNagrody = new System.Windows.Forms.Button();
            this.btKlienci = new System.Windows.Forms.Button();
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
            this.dataGridView1.Location = new System.Drawing.Point(12, 41);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(660, 300);
            this.dataGridView1.TabIndex = 0;
            // 
            // liDodaj
            // 
            this.liDodaj.AutoSize = true;
            this.liDodaj.Location = new System.Drawing.Point(12, 20);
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
            this.liPopraw.Location = new System.Drawing.Point(60, 20);
            this.liPopraw.Name = "liPopraw";
            this.liPopraw.Size = new System.Drawing.Size(42, 13);
            this.liPopraw.TabIndex = 2;
            this.liPopraw.TabStop = true;
            this.liPopraw.Text = "Popraw";
            this.liPopraw.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.liPopraw_LinkClicked);
            // 
            // btNagrody
            // 
            this.btNagrody.Location = new System.Drawing.Point(452, 12);
            this.btNagrody.Name = "btNagrody";
            this.btNagrody.Size = new System.Drawing.Size(107, 23);
            this.btNagrody.TabIndex = 3;
            this.btNagrody.Text = "Nagrody";
            this.btNagrody.UseVisualStyleBackColor = true;
            this.btNagrody.Click += new System.EventHandler(this.btNagrody_Click);
            // 
            // btKlienci
            // 
            this.btKlienci.Location = new System.Drawing.Point(565, 12);
            this.btKlienci.Name = "btKlienci";
            this.btKlienci.Size = new System.Drawing.Size(107, 23);
            this.btKlienci.TabIndex = 4;
            this.btKlienci.Text = "Klienci";
            this.btKlienci.UseVisualStyleBackColor = true;
            this.btKlienci.Click += new System.EventHandler(this.btKlienci_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 353);
            this.Controls.Add(this.btKlienci);
            this.Controls.Add(this.btNagrody);
            this.Controls.Add(this.liPopraw);
            this.Controls.Add(this.liDodaj);
            this.Controls.Add(this.dataGridView1);
            this.Name = "Form1";
            this.Text = "Program lojalnościowy";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void Form1_Load(object sender, EventArgs e)
        {
            try
            {
                // nex_gr_del = 0 to program aktywny, nex_gr_rabat = 1 to naliczanie także przy rabacie.
                SqlDataAdapter dataAdapter = new SqlDataAdapter("select nex_gr_nazwa Nazwa, nex_gr_granica [Granica/skok], nex_gr_pkt Punkty, nex_gr_rabat [Toleruj rabat], case when nex_gr_del = 0 then 1 else 0 end Aktywna from nex_loj_grupy order by nex_gr_nazwa", polacz);
                DataTable dataTable = new DataTable();
                dataAdapter.Fill(dataTable);
                dataGridView1.DataSource = dataTable;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void liDodaj_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            dodaj f = new dodaj();
            f.polacz = polacz;
            f.btPopraw.Visible = false;
            f.ShowDialog();
            Form1_Load(null, null);
        }

        private void liPopraw_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Poprawa w dodaj znajduje program po nazwie, więc nazwy nie można zmienić.
                DataGridViewRow r = dataGridView1.CurrentRow;
                dodaj f = new dodaj();
                f.polacz = polacz;
                f.textNazwa.Text = r.Cells["Nazwa"].Value.ToString();
                f.textNazwa.ReadOnly = true;
                f.nrGranica.Value = Convert.ToDecimal(r.Cells["Granica/skok"].Value);
                f.nrPunkty.Value = Convert.ToDecimal(r.Cells["Punkty"].Value);
                f.chRabat.Checked = Convert.ToInt32(r.Cells["Toleruj rabat"].Value) == 1;
                f.chAktywna.Checked = Convert.ToInt32(r.Cells["Aktywna"].Value) == 1;
                f.btZapisz.Visible = false;
                f.ShowDialog();
                Form1_Load(null, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btNagrody_Click(object sender, EventArgs e)
        {
            nagrody f = new nagrody();
            f.polacz = polacz;
            f.ShowDialog();
        }

        private void btKlienci_Click(object sender, EventArgs e)
        {
            Dostawca f = new Dostawca();
            f.polacz = polacz;
            f.typ = "kontrahent_nasz";
            f.Text = "Klienci programu lojalnościowego";
            f.ShowDialog();
        }
    }
}
