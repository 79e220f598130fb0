/*
 * Shows one customer's loyalty account. The customer is identified by the symbol in textSymbol,
 * and every query runs against the database in polacz. szczegKH_Load drives all the data flow. It
 * fills the assigned-customers grid once, then re-runs SQL templates held in hidden rich text
 * boxes to fill the turnover grid, the points labels and the points history. It also stores the
 * balance in pkt_suma, which the spend dialog depends on. The add and spend dialogs and the
 * refresh button all call szczegKH_Load again. Customer assignments only reach the database when
 * Zapisz rewrites the configured kh_pole column.
 */
namespace program
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using program.Properties;

    public class szczegKH : Form
    {
        public Label textSymbol;
        public Label textNip;
        public Label textAdres;
        public Label textNazwa;
        /// <summary>
        /// Working list of customers assigned to this account; rows are added and removed only in
        /// memory and written to the database by btZapisz_Click.
        /// </summary>
        public DataGridView dataGridView1;
        private Button btZapisz;
        private LinkLabel liUsun;
        public DataGridView dataGridView2;
        private RichTextBox richTextBox1;
        /// <summary>
        /// Hidden holder for the turnover and earned-points sums; szczegKH_Load reads cell [0,0] as
        /// turnover and [1,0] as earned points.
        /// </summary>
        public DataGridView dataGridView3;
        private RichTextBox richTextBox2;
        public Label blPunktyOpis;
        public Label lbPunkty;
        public Label lbObrot;
        public Label label2;
        public LinkLabel liDodaj;
        public Label label1;
        public Label textPolecajacy;
        public DataGridView dataGridView4;
        private PictureBox piDodaj;
        private PictureBox piDel;
        private RichTextBox richTextBox3;
        public Label label3;
        public Label lbPunktyDodane;
        public Label lbPunktyWydane;
        public Label label5;
        /// <summary>
        /// Hidden holder for the added and spent points sums read by szczegKH_Load from row 0.
        /// </summary>
        public DataGridView dataGridView5;
        private RichTextBox richTextBox4;
        public Label label4;
        public Label lbPunktyDostepne;
        private System.Windows.Forms.ToolTip toolTip1;
        public DateTimePicker dateTimePicker1;
        public Label label6;
        public Label label7;
        private Button btOdswiez;
        public Label label8;
        private PictureBox piDrukujNagroda;
        /// <summary>
        /// Connection string used for every query here and handed on to the Dostawca and punkty
        /// dialogs.
        /// </summary>
        public string polacz;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. richTextBox1 to richTextBox4 stay invisible because they only carry
        /// SQL templates that szczegKH_Load passes through string.Format. dateTimePicker1 is
        /// disabled, so users cannot change the start date that every points query is filtered
        /// from.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(szczegKH));
            this.textSymbol = new Label();
            this.textNip = new Label();
            this.textAdres = new Label();
            this.textNazwa = new Label();
            this.dataGridView1 = new DataGridView();
            this.btZapisz = new Button();
            this.liDodaj = new LinkLabel();
            this.liUsun = new LinkLabel();
            this.dataGridView2 = new DataGridView();
            this.richTextBox1 = new RichTextBox();
            this.dataGridView3 = new DataGridView();
            this.richTextBox2 = new RichTextBox();
            this.blPunktyOpis = new Label();
            this.lbPunkty = new Label();
            this.lbObrot = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.textPolecajacy = new Label();
            this.dataGridView4 = new DataGridView();
            this.richTextBox3 = new RichTextBox();
            this.label3 = new Label();
            this.lbPunktyDodane = new Label();
            this.lbPunktyWydane = new Label();
            this.label5 = new Label();
            this.dataGridView5 = new DataGridView();
            this.richTextBox4 = new RichTextBox();
            this.label4 = new Label();
            this.lbPunktyDostepne = new Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.piDrukujNagroda = new PictureBox();
            this.piDodaj = new PictureBox();
            this.piDel = new PictureBox();
            this.dateTimePicker1 = new DateTimePicker();
            this.label6 = new Label();
            this.label7 = new Label();
            this.btOdswiez = new Button();
            this.label8 = new Label();
            ((ISupportInitialize)this.dataGridView1).BeginInit();
            ((ISupportInitialize)this.dataGridView2).BeginInit();
            ((ISupportInitialize)this.dataGridView3).BeginInit();
            ((ISupportInitialize)this.dataGridView4).BeginInit();
            ((ISupportInitialize)this.dataGridView5).BeginInit();
            ((ISupportInitialize)this.piDrukujNagroda).BeginInit();
            ((ISupportInitialize)this.piDodaj).BeginInit();
            ((ISupportInitialize)this.piDel).BeginInit();
            base.SuspendLayout();
            this.textSymbol.AutoSize = true;
            this.textSymbol.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 238);
            this.textSymbol.Location = new Point(24, 5);
            this.textSymbol.Name = "textSymbol";
            this.textSymbol.Size = new Size(60, 16);
            this.textSymbol.TabIndex = 0;
            this.textSymbol.Text = "Symbol";
            this.textNip.AutoSize = true;
            this.textNip.Location = new Point(24, 95);
            this.textNip.Name = "textNip";
            this.textNip.Size = new Size(41, 13);
            this.textNip.TabIndex = 1;
            this.textNip.Text = "Symbol";
            this.textAdres.AutoSize = true;
            this.textAdres.Location = new Point(24, 60);
            this.textAdres.Name = "textAdres";
            this.textAdres.Size = new Size(41, 13);
            this.textAdres.TabIndex = 2;
            this.textAdres.Text = "Symbol";
            this.textNazwa.AutoSize = true;
            this.textNazwa.Location = new Point(24, 37);
            this.textNazwa.Name = "textNazwa";
            this.textNazwa.Size = new Size(41, 13);
            this.textNazwa.TabIndex = 3;
            this.textNazwa.Text = "Symbol";
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new Point(574, 37);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(398, 152);
            this.dataGridView1.TabIndex = 4;
            this.btZapisz.Location = new Point(897, 11);
            this.btZapisz.Name = "btZapisz";
            this.btZapisz.Size = new Size(75, 23);
            this.btZapisz.TabIndex = 5;
            this.btZapisz.Text = "Zapisz";
            this.btZapisz.UseVisualStyleBackColor = true;
            this.btZapisz.Click += new EventHandler(this.btZapisz_Click);
            this.liDodaj.AutoSize = true;
            this.liDodaj.Location = new Point(733, 21);
            this.liDodaj.Name = "liDodaj";
            this.liDodaj.Size = new Size(70, 13);
            this.liDodaj.TabIndex = 6;
            this.liDodaj.TabStop = true;
            this.liDodaj.Text = "Dodaj Klienta";
            this.liDodaj.LinkClicked += new LinkLabelLinkClickedEventHandler(this.liDodaj_LinkClicked);
            this.liUsun.AutoSize = true;
            this.liUsun.Location = new Point(809, 21);
            this.liUsun.Name = "liUsun";
            this.liUsun.Size = new Size(67, 13);
            this.liUsun.TabIndex = 7;
            this.liUsun.TabStop = true;
            this.liUsun.Text = "Usuń Klienta";
            this.liUsun.LinkClicked += new LinkLabelLinkClickedEventHandler(this.liUsun_LinkClicked);
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.AllowUserToDeleteRows = false;
            this.dataGridView2.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView2.BackgroundColor = Color.White;
            this.dataGridView2.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView2.Location = new Point(12, 213);
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.ReadOnly = true;
            this.dataGridView2.RowHeadersVisible = false;
            this.dataGridView2.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView2.Size = new Size(960, 209);
            this.dataGridView2.TabIndex = 8;
            this.richTextBox1.Location = new Point(42, 260);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new Size(100, 96);
            this.richTextBox1.TabIndex = 9;
            this.richTextBox1.Text = resources.GetString("richTextBox1.Text");
            this.richTextBox1.Visible = false;
            this.dataGridView3.AllowUserToAddRows = false;
            this.dataGridView3.AllowUserToDeleteRows = false;
            this.dataGridView3.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView3.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView3.Location = new Point(287, 213);
            this.dataGridView3.Name = "dataGridView3";
            this.dataGridView3.ReadOnly = true;
            this.dataGridView3.RowHeadersVisible = false;
            this.dataGridView3.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView3.Size = new Size(162, 209);
            this.dataGridView3.TabIndex = 10;
            this.dataGridView3.Visible = false;
            this.richTextBox2.Location = new Point(323, 260);
            this.richTextBox2.Name = "richTextBox2";
            this.richTextBox2.Size = new Size(100, 96);
            this.richTextBox2.TabIndex = 11;
            this.richTextBox2.Text = resources.GetString("richTextBox2.Text");
            this.richTextBox2.Visible = false;
            this.blPunktyOpis.AutoSize = true;
            this.blPunktyOpis.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 238);
            this.blPunktyOpis.ForeColor = Color.Blue;
            this.blPunktyOpis.Location = new Point(22, 149);
            this.blPunktyOpis.Name = "blPunktyOpis";
            this.blPunktyOpis.Size = new Size(180, 20);
            this.blPunktyOpis.TabIndex = 12;
            this.blPunktyOpis.Text = "Punktów naliczonych:";
            this.lbPunkty.AutoSize = true;
            this.lbPunkty.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 238);
            this.lbPunkty.ForeColor = Color.Blue;
            this.lbPunkty.Location = new Point(208, 149);
            this.lbPunkty.MinimumSize = new Size(100, 0);
            this.lbPunkty.Name = "lbPunkty";
            this.lbPunkty.Size = new Size(100, 20);
            this.lbPunkty.TabIndex = 13;
            this.lbPunkty.Text = "0";
            this.lbPunkty.TextAlign = ContentAlignment.TopRight;
            this.lbObrot.AutoSize = true;
            this.lbObrot.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 238);
            this.lbObrot.ForeColor = Color.Red;
            this.lbObrot.Location = new Point(688, 192);
            this.lbObrot.Name = "lbObrot";
            this.lbObrot.Size = new Size(19, 20);
            this.lbObrot.TabIndex = 15;
            this.lbObrot.Text = "0";
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 238);
            this.label2.ForeColor = Color.Red;
            this.label2.Location = new Point(570, 192);
            this.label2.Name = "label2";
            this.label2.Size = new Size(112, 20);
            this.label2.TabIndex = 14;
            this.label2.Text = "Obrót brutto:";
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 238);
            this.label1.ForeColor = Color.Red;
            this.label1.Location = new Point(575, 5);
            this.label1.Name = "label1";
            this.label1.Size = new Size(132, 13);
            this.label1.TabIndex = 16;
            this.label1.Text = "Przypisany do Klienta:";
            this.textPolecajacy.AutoSize = true;
            this.textPolecajacy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 238);
            this.textPolecajacy.ForeColor = Color.Red;
            this.textPolecajacy.Location = new Point(709, 5);
            this.textPolecajacy.Name = "textPolecajacy";
            this.textPolecajacy.Size = new Size(33, 13);
            this.textPolecajacy.TabIndex = 17;
            this.textPolecajacy.Text = "Brak";
            this.dataGridView4.AllowUserToAddRows = false;
            this.dataGridView4.AllowUserToDeleteRows = false;
            this.dataGridView4.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView4.BackgroundColor = Color.White;
            this.dataGridView4.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView4.Location = new Point(58, 428);
            this.dataGridView4.Name = "dataGridView4";
            this.dataGridView4.ReadOnly = true;
            this.dataGridView4.RowHeadersVisible = false;
            this.dataGridView4.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView4.Size = new Size(914, 189);
            this.dataGridView4.TabIndex = 18;
            this.richTextBox3.Location = new Point(94, 441);
            this.richTextBox3.Name = "richTextBox3";
            this.richTextBox3.Size = new Size(100, 96);
            this.richTextBox3.TabIndex = 22;
            this.richTextBox3.Text = resources.GetString("richTextBox3.Text");
            this.richTextBox3.Visible = false;
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 238);
            this.label3.ForeColor = Color.FromArgb(0, 192, 0);
            this.label3.Location = new Point(38, 129);
            this.label3.Name = "label3";
            this.label3.Size = new Size(164, 20);
            this.label3.TabIndex = 23;
            this.label3.Text = "Punktów dodanych:";
            this.lbPunktyDodane.AutoSize = true;
            this.lbPunktyDodane.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 238);
            this.lbPunktyDodane.ForeColor = Color.FromArgb(0, 192, 0);
            this.lbPunktyDodane.Location = new Point(208, 129);
            this.lbPunktyDodane.MinimumSize = new Size(100, 0);
            this.lbPunktyDodane.Name = "lbPunktyDodane";
            this.lbPunktyDodane.Size = new Size(100, 20);
            this.lbPunktyDodane.TabIndex = 24;
            this.lbPunktyDodane.Text = "0";
            this.lbPunktyDodane.TextAlign = ContentAlignment.TopRight;
            this.lbPunktyWydane.AutoSize = true;
            this.lbPunktyWydane.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 238);
            this.lbPunktyWydane.ForeColor = Color.Red;
            this.lbPunktyWydane.Location = new Point(208, 169);
            this.lbPunktyWydane.MinimumSize = new Size(100, 0);
            this.lbPunktyWydane.Name = "lbPunktyWydane";
            this.lbPunktyWydane.Size = new Size(100, 20);
            this.lbPunktyWydane.TabIndex = 26;
            this.lbPunktyWydane.Text = "0";
            this.lbPunktyWydane.TextAlign = ContentAlignment.TopRight;
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 238);
            this.label5.ForeColor = Color.Red;
            this.label5.Location = new Point(38, 169);
            this.label5.Name = "label5";
            this.label5.Size = new Size(164, 20);
            this.label5.TabIndex = 25;
            this.label5.Text = "Punktów wydanych:";
            this.dataGridView5.AllowUserToAddRows = false;
            this.dataGridView5.AllowUserToDeleteRows = false;
            this.dataGridView5.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView5.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView5.Location = new Point(464, 213);
            this.dataGridView5.Name = "dataGridView5";
            this.dataGridView5.ReadOnly = true;
            this.dataGridView5.RowHeadersVisible = false;
            this.dataGridView5.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView5.Size = new Size(162, 209);
            this.dataGridView5.TabIndex = 27;
            this.dataGridView5.Visible = false;
            this.richTextBox4.Location = new Point(480, 260);
            this.richTextBox4.Name = "richTextBox4";
            this.richTextBox4.Size = new Size(100, 96);
            this.richTextBox4.TabIndex = 28;
            this.richTextBox4.Text = "--tabela sumy punktow wlasnych\nSELECT sum([nex_ob_PunktyPlus]) [PKT Dodane],sum([nex_ob_PunktyMinus]) [PKT Wydane]  FROM [nex_loj_pozycje] where (nex_ob_PunktyPlus>0 or nex_ob_PunktyMinus<0)  {0} {1}";
            this.richTextBox4.Visible = false;
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 238);
            this.label4.ForeColor = Color.FromArgb(255, 128, 0);
            this.label4.Location = new Point(142, 189);
            this.label4.Name = "label4";
            this.label4.Size = new Size(60, 20);
            this.label4.TabIndex = 30;
            this.label4.Text = "Suma:";
            this.lbPunktyDostepne.AutoSize = true;
            this.lbPunktyDostepne.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 238);
            this.lbPunktyDostepne.ForeColor = Color.FromArgb(255, 128, 0);
            this.lbPunktyDostepne.Location = new Point(208, 189);
            this.lbPunktyDostepne.MinimumSize = new Size(100, 0);
            this.lbPunktyDostepne.Name = "lbPunktyDostepne";
            this.lbPunktyDostepne.Size = new Size(100, 20);
            this.lbPunktyDostepne.TabIndex = 29;
            this.lbPunktyDostepne.Text = "0";
            this.lbPunktyDostepne.TextAlign = ContentAlignment.TopRight;
            this.piDrukujNagroda.Cursor = Cursors.Hand;
            this.piDrukujNagroda.Image = Resources.print;
            this.piDrukujNagroda.Location = new Point(12, 520);
            this.piDrukujNagroda.Name = "piDrukujNagroda";
            this.piDrukujNagroda.Size = new Size(40, 40);
            this.piDrukujNagroda.SizeMode = PictureBoxSizeMode.AutoSize;
            this.piDrukujNagroda.TabIndex = 36;
            this.piDrukujNagroda.TabStop = false;
            this.toolTip1.SetToolTip(this.piDrukujNagroda, "Drukuj wydanie");
            this.piDrukujNagroda.Click += new EventHandler(this.piDrukujNagroda_Click);
            this.piDodaj.Cursor = Cursors.Hand;
            this.piDodaj.Image = Resources.add;
            this.piDodaj.Location = new Point(12, 428);
            this.piDodaj.Name = "piDodaj";
            this.piDodaj.Size = new Size(40, 40);
            this.piDodaj.SizeMode = PictureBoxSizeMode.AutoSize;
            this.piDodaj.TabIndex = 19;
            this.piDodaj.TabStop = false;
            this.toolTip1.SetToolTip(this.piDodaj, "Dodaj punkty");
            this.piDodaj.Click += new EventHandler(this.piDodaj_Click);
            this.piDel.Cursor = Cursors.Hand;
            this.piDel.Image = Resources.del;
            this.piDel.Location = new Point(12, 474);
            this.piDel.Name = "piDel";
            this.piDel.Size = new Size(40, 40);
            this.piDel.SizeMode = PictureBoxSizeMode.AutoSize;
            this.piDel.TabIndex = 21;
            this.piDel.TabStop = false;
            this.toolTip1.SetToolTip(this.piDel, "Wydaj punkty");
            this.piDel.Click += new EventHandler(this.piDel_Click);
            this.dateTimePicker1.CustomFormat = "yyyy-MM-dd";
            this.dateTimePicker1.Enabled = false;
            this.dateTimePicker1.Format = DateTimePickerFormat.Custom;
            this.dateTimePicker1.Location = new Point(464, 5);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new Size(93, 20);
            this.dateTimePicker1.TabIndex = 31;
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 238);
            this.label6.Location = new Point(334, 5);
            this.label6.Name = "label6";
            this.label6.Size = new Size(128, 16);
            this.label6.TabIndex = 32;
            this.label6.Text = "Data pozyskania:";
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 6f, FontStyle.Regular, GraphicsUnit.Point, 238);
            this.label7.Location = new Point(383, 21);
            this.label7.Name = "label7";
            this.label7.Size = new Size(75, 9);
            this.label7.TabIndex = 33;
            this.label7.Text = "(obliczanie punktów)";
            this.label7.Click += new EventHandler(this.label7_Click);
            this.btOdswiez.Location = new Point(897, 189);
            this.btOdswiez.Name = "btOdswiez";
            this.btOdswiez.Size = new Size(75, 23);
            this.btOdswiez.TabIndex = 34;
            this.btOdswiez.Text = "Odśwież";
            this.btOdswiez.UseVisualStyleBackColor = true;
            this.btOdswiez.Click += new EventHandler(this.btOdswiez_Click);
            this.label8.AutoSize = true;
            this.label8.Location = new Point(575, 21);
            this.label8.Name = "label8";
            this.label8.Size = new Size(156, 13);
            this.label8.TabIndex = 35;
            this.label8.Text = "Klienci przypisani do tego konta";
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(984, 662);
            base.Controls.Add(this.piDrukujNagroda);
            base.Controls.Add(this.label8);
            base.Controls.Add(this.btOdswiez);
            base.Controls.Add(this.label7);
            base.Controls.Add(this.label6);
            base.Controls.Add(this.dateTimePicker1);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.lbPunktyDostepne);
            base.Controls.Add(this.richTextBox4);
            base.Controls.Add(this.dataGridView5);
            base.Controls.Add(this.lbPunktyWydane);
            base.Controls.Add(this.label5);
            base.Controls.Add(this.lbPunktyDodane);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.richTextBox3);
            base.Controls.Add(this.piDodaj);
            base.Controls.Add(this.piDel);
            base.Controls.Add(this.richTextBox1);
            base.Controls.Add(this.textPolecajacy);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.lbObrot);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.lbPunkty);
            base.Controls.Add(this.blPunktyOpis);
            base.Controls.Add(this.richTextBox2);
            base.Controls.Add(this.dataGridView3);
            base.Controls.Add(this.dataGridView2);
            base.Controls.Add(this.liUsun);
            base.Controls.Add(this.liDodaj);
            base.Controls.Add(this.btZapisz);
            base.Controls.Add(this.dataGridView1);
            base.Controls.Add(this.textNazwa);
            base.Controls.Add(this.textAdres);
            base.Controls.Add(this.textNip);
            base.Controls.Add(this.textSymbol);
            base.Controls.Add(this.dataGridView4);
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.Name = "szczegKH";
            this.Text = "Szczegóły transakcji";
            base.Load += new EventHandler(this.szczegKH_Load);
            ((ISupportInitialize)this.dataGridView1).EndInit();
            ((ISupportInitialize)this.dataGridView2).EndInit();
            ((ISupportInitialize)this.dataGridView3).EndInit();
            ((ISupportInitialize)this.dataGridView4).EndInit();
            ((ISupportInitialize)this.dataGridView5).EndInit();
            ((ISupportInitialize)this.piDrukujNagroda).EndInit();
            ((ISupportInitialize)this.piDodaj).EndInit();
            ((ISupportInitialize)this.piDel).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private IContainer components = null;
        public string typ = "";
        /// <summary>
        /// Stays "nie" until a save completes, then becomes "tak" so the form's opener can check
        /// the outcome after the dialog closes.
        /// </summary>
        public string ok = "nie";
        /// <summary>
        /// Counts completed loads; while zero, szczegKH_Load builds dataGridView1's columns and
        /// rows, so later refreshes do not add duplicate columns or reload unsaved edits.
        /// </summary>
        private int wczytywanie = 0;
        /// <summary>
        /// Current balance (added + earned + spent, where spent is negative); piDel_Click refuses
        /// to open the spend dialog unless it is above zero.
        /// </summary>
        private decimal pkt_suma = 0M;

        public szczegKH()
        {
            this.InitializeComponent();
        }

        private void btOdswiez_Click(object sender, EventArgs e)
        {
            // Null sender and args are harmless because szczegKH_Load ignores them; wczytywanie
            // keeps the assigned-customer grid untouched on refresh.
            this.szczegKH_Load(null, null);
        }

        private void btZapisz_Click(object sender, EventArgs e)
        {
            using (SqlConnection connection = new SqlConnection(this.polacz))
            {
                // Step one of the save clears the link field on every customer currently pointing
                // at this symbol, so customers removed from the grid lose the assignment.
                string cmdText = "update kh__kontrahent set kh_pole" + Settings.Default.khPole + "='' where  kh_pole" + Settings.Default.khPole + "=@symbol";
                SqlCommand clearCommand = new SqlCommand(cmdText, connection);
                clearCommand.Parameters.AddWithValue("@symbol", this.textSymbol.Text);
                connection.Open();
                clearCommand.ExecuteNonQuery();
                connection.Close();
                int rowIndex = 0;
                // Step two re-links each customer left in the grid by its kh_symbol. Each update
                // opens and closes the connection separately, so if one throws, the clear and any
                // earlier updates remain applied.
                foreach (DataGridViewRow row in this.dataGridView1.Rows)
                {
                    cmdText = "update kh__kontrahent set kh_pole" + Settings.Default.khPole + "=@symbol where kh_symbol=@khSymbol  ";
                    SqlCommand command = new SqlCommand(cmdText, connection);
                    command.Parameters.AddWithValue("@symbol", this.textSymbol.Text.ToString());
                    // The grid rows are indexed by rowIndex, which tracks the foreach position.
                    command.Parameters.AddWithValue("@khSymbol", this.dataGridView1.Rows[rowIndex].Cells["symbol"].Value.ToString());
                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                    rowIndex++;
                }
            }
            this.Close();
            // Set after Close, which is fine because the form object still exists when the caller
            // reads ok.
            this.ok = "tak";
        }

        private void label7_Click(object sender, EventArgs e)
        {
        }

        private void liDodaj_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the customer picker in "przypiszKlienta" mode, with its own add, remove and
            // button3 controls disabled so it can only be used for choosing.
            Dostawca dostawca = new Dostawca {
                polacz = this.polacz,
                typ = "przypiszKlienta",
                Text = "Przypisz klienta",
                liDodaj = { Enabled = false },
                liUsun = { Enabled = false },
                button3 = { Enabled = false }
            };
            dostawca.ShowDialog();
            if (dostawca.ok == "tak")
            {
                // Copies the picked row in the same column order that szczegKH_Load created
                // (kh_id, Symbol, Nazwa, NIP). Nothing checks whether the customer is already
                // listed, and nothing is written until Zapisz.
                this.dataGridView1.Rows.Add(new object[] { dostawca.dataGridView1.CurrentRow.Cells["kh_id"].Value.ToString(), dostawca.dataGridView1.CurrentRow.Cells["symbol"].Value.ToString(), dostawca.dataGridView1.CurrentRow.Cells["nazwa pełna"].Value.ToString(), dostawca.dataGridView1.CurrentRow.Cells["nip"].Value.ToString() });
            }
        }

        private void liUsun_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The default answer is No (Button2). Removal only affects the grid until Zapisz
            // clears and rewrites the assignments.
            DialogResult result = MessageBox.Show("Usunąć powazanie kontrahenta", "Usuń", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.Yes && this.dataGridView1.CurrentRow != null)
            {
                this.dataGridView1.Rows.Remove(this.dataGridView1.CurrentRow);
            }
        }

        private void piDel_Click(object sender, EventArgs e)
        {
            // pkt_suma comes from the last szczegKH_Load, so a zero or negative balance stops the
            // spend dialog from opening.
            if (this.pkt_suma <= 0M)
            {
                MessageBox.Show("Brak punktów możliwych do wydania");
            }
            else
            {
                // Spend mode: numericUpDown1 is disabled and numericUpDown3 is preloaded with the
                // current balance, which the dialog can use as the available amount.
                punkty punkty = new punkty {
                    polacz = this.polacz,
                    numericUpDown1 = { Enabled = false }
                };
                punkty.button1.Text = "Wydaj punkty";
                punkty.kh = this.textSymbol.Text;
                punkty.typ = "wydaj";
                punkty.numericUpDown3.Value = this.pkt_suma;
                punkty.ShowDialog();
                if (punkty.ok == "tak")
                {
                    // Reloads so the labels, pkt_suma and the history grid include the new spend
                    // entry.
                    this.szczegKH_Load(null, null);
                }
            }
        }

        private void piDodaj_Click(object sender, EventArgs e)
        {
            // Add mode disables the reward picker and numericUpDown2 but otherwise passes the same
            // customer symbol and balance as piDel_Click.
            punkty punkty = new punkty();
            punkty.piNagrody.Enabled = false;
            punkty.polacz = this.polacz;
            punkty.numericUpDown2.Enabled = false;
            punkty.kh = this.textSymbol.Text;
            punkty.typ = "dodaj";
            punkty.numericUpDown3.Value = this.pkt_suma;
            punkty.ShowDialog();
            if (punkty.ok == "tak")
            {
                this.szczegKH_Load(null, null);
            }
        }

        private void piDrukujNagroda_Click(object sender, EventArgs e)
        {
            // This compares formatted text. A row whose spent value prints as "0,0000" is an
            // addition, not a reward handover, so it cannot be printed, and neither can an empty
            // history.
            if (this.dataGridView4.CurrentRow == null || this.dataGridView4.CurrentRow.Cells["pkt wydane"].Value.ToString() == "0,0000")
            {
                MessageBox.Show("Proszę wybrać wydanie punktów");
            }
            else
            {
                string path = Path.GetTempPath();
                // Opening in append mode and closing creates umowa.html in the temp folder if it
                // is missing. The Exists check therefore passes and the file is deleted and
                // restarted with a single empty line, so output from an earlier print never
                // remains.
                new StreamWriter(path + @"umowa.html", true, Encoding.GetEncoding("Windows-1250")).Close();
                if (System.IO.File.Exists(path + @"umowa.html"))
                {
                    System.IO.File.Delete(path + @"umowa.html");
                    StreamWriter writer2 = new StreamWriter(path + @"umowa.html", true, Encoding.GetEncoding("Windows-1250"));
                    writer2.WriteLine("");
                    writer2.Close();
                }
                StreamWriter writer3 = new StreamWriter(path + @"umowa.html", true, Encoding.GetEncoding("Windows-1250"));
                writer3.WriteLine("");
                string template = "";
                try
                {
                    // The connection is closed again before Fill; SqlDataAdapter.Fill opens and
                    // closes a closed connection by itself. If no 'nagroda 01' row exists, Rows[0]
                    // throws and the catch shows the message.
                    SqlConnection selectConnection = new SqlConnection(this.polacz);
                    DataTable table = new DataTable();
                    selectConnection.Open();
                    // The handover template is taken from the second column of the first 'nagroda
                    // 01' row. If the lookup fails, the error is shown and template stays empty.
                    SqlDataAdapter adapter = new SqlDataAdapter("SELECT * FROM [nex_loj_wydruki] where wyd_rodzaj='nagroda 01'", selectConnection);
                    selectConnection.Close();
                    adapter.Fill(table);
                    template = table.Rows[0][1].ToString();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                // Fills the template placeholders. The description's CRLF line breaks become <br>
                // for HTML. The spent value loses its minus sign and a ",0000" tail, so
                // "-150,0000" prints as 150, while "-150,5000" would print as 150,5000.
                writer3.WriteLine(template.Replace("{nagroda}", this.dataGridView4.CurrentRow.Cells["Opis"].Value.ToString().Replace("\r\n", "<br>")).Replace("{punkty}", this.dataGridView4.CurrentRow.Cells["pkt wydane"].Value.ToString().Replace("-", "").Replace(",0000", "")));
                writer3.Flush();
                writer3.Close();
                string url = path + @"umowa.html";
                drukuj drukuj = new drukuj();
                // The drukuj dialog shows the generated HTML in its browser control, which handles
                // printing.
                drukuj.webBrowser1.Navigate(new Uri(url));
                drukuj.ShowDialog();
            }
        }

        private void szczegKH_Load(object sender, EventArgs e)
        {
            // The start date is inlined as a yyyyMMdd literal. dateFilter filters the turnover
            // queries on "data", and entryDateFilter filters the loyalty-entry queries on
            // nex_ob_Termin.
            string dateFilter = " and data >='" + this.dateTimePicker1.Value.ToString("yyyyMMdd") + "' ";
            string entryDateFilter = " and nex_ob_Termin >='" + this.dateTimePicker1.Value.ToString("yyyyMMdd") + "' ";
            using (SqlConnection connection = new SqlConnection(this.polacz))
            {
                StringBuilder builder = new StringBuilder();
                // Lists customers whose kh_pole column (number from settings) equals this symbol.
                // It joins each one's address row of the type selected in the where clause and
                // builds a display name of name, town, street, house number and a "/flat" part
                // only when a flat number exists, separated by CRLF.
                builder.Append("select distinct kh_symbol Symbol,adr_NazwaPelna+ CHAR(13)+CHAR(10) +adr_Miejscowosc+ ', ' +adr_Ulica +' '+ adr_NrDomu + case when adr_NrLokalu <>'' then '/'+adr_NrLokalu else '' end + CHAR(13)+CHAR(10) +adr_Telefon as [Nazwa Pełna],adr_NIP NIP,adr_Telefon Telefon, kh_id from kh__kontrahent inner join adr__Ewid on adr_IdObiektu=kh_id  where adr_TypAdresu=1 and kh_symbol not like '********************' and kh_pole" + Settings.Default.khPole.ToString() + "= @symbol  order by adr_NazwaPelna+ CHAR(13)+CHAR(10) +adr_Miejscowosc+ ', ' +adr_Ulica +' '+ adr_NrDomu + case when adr_NrLokalu <>'' then '/'+adr_NrLokalu else '' end + CHAR(13)+CHAR(10) +adr_Telefon  ");
                if (this.wczytywanie == 0)
                {
                    connection.Open();
                    using (SqlDataAdapter adapter = new SqlDataAdapter(builder.ToString(), connection))
                    {
                        DataTable table = new DataTable();
                        adapter.SelectCommand.Parameters.AddWithValue("@symbol", this.textSymbol.Text.ToString());
                        adapter.SelectCommand.CommandTimeout = 0;
                        adapter.Fill(table);
                        connection.Close();
                        // Columns are created by hand because rows are added manually and later
                        // rows from Dostawca must fit the same four-column order.
                        this.dataGridView1.Columns.Add("kh_id", "kh_id");
                        this.dataGridView1.Columns.Add("Symbol", "Symbol");
                        this.dataGridView1.Columns.Add("Nazwa", "Nazwa");
                        this.dataGridView1.Columns.Add("NIP", "NIP");
                        int rowIndex = 0;
                        foreach (DataRow row in table.Rows)
                        {
                            this.dataGridView1.Rows.Add(new object[] { table.Rows[rowIndex]["kh_id"].ToString(), table.Rows[rowIndex]["Symbol"].ToString(), table.Rows[rowIndex]["Nazwa pełna"].ToString(), table.Rows[rowIndex]["nip"].ToString() });
                            rowIndex++;
                        }
                        // kh_id is kept only as a hidden key.
                        this.dataGridView1.Columns["kh_id"].Visible = false;
                    }
                    this.wczytywanie++;
                }
                connection.Open();
                builder = new StringBuilder();
                // In the turnover template, {0} receives the symbol with single quotes doubled
                // because it is inlined as SQL text (O'Neil becomes O''Neil), {1} receives the
                // kh_pole field number and {2} receives the date filter.
                string query = string.Format(this.richTextBox1.Text, this.textSymbol.Text.Replace("'", "''"), "" + Settings.Default.khPole, dateFilter);
                builder.Append(query);
                using (SqlDataAdapter adapter2 = new SqlDataAdapter(builder.ToString(), connection))
                {
                    DataTable table2 = new DataTable();
                    adapter2.SelectCommand.CommandTimeout = 0;
                    adapter2.Fill(table2);
                    connection.Close();
                    this.dataGridView2.DataSource = table2;
                    try
                    {
                        // Formatting is skipped silently if the template's result lacks any of
                        // these column names.
                        this.dataGridView2.Columns["PKT"].DefaultCellStyle.Format = "n2";
                        this.dataGridView2.Columns["PKT"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
                        this.dataGridView2.Columns["granica/skok"].DefaultCellStyle.Format = "n2";
                        this.dataGridView2.Columns["granica/skok"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
                        this.dataGridView2.Columns["obrót brutto"].DefaultCellStyle.Format = "n2";
                        this.dataGridView2.Columns["obrót brutto"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
                        this.dataGridView2.Columns["PKT naliczone"].DefaultCellStyle.Format = "n2";
                        this.dataGridView2.Columns["PKT naliczone"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
                    }
                    catch
                    {
                    }
                }
                connection.Open();
                builder = new StringBuilder();
                // Same arguments as the turnover query, but this template yields the one-row sums
                // that feed lbObrot and lbPunkty.
                query = string.Format(this.richTextBox2.Text, this.textSymbol.Text.Replace("'", "''"), "" + Settings.Default.khPole.ToString(), dateFilter);
                builder.Append(query);
                using (SqlDataAdapter adapter3 = new SqlDataAdapter(builder.ToString(), connection))
                {
                    DataTable table3 = new DataTable();
                    adapter3.SelectCommand.CommandTimeout = 0;
                    adapter3.Fill(table3);
                    connection.Close();
                    this.dataGridView3.DataSource = table3;
                }
                try
                {
                    // The last two characters are cut off the sum text, so "123,4500" shows as
                    // "123,45". A DBNull sum gives "", Substring then throws, and the label falls
                    // back to "0,00"; an empty result set fails the same way.
                    this.lbPunkty.Text = this.dataGridView3[1, 0].Value.ToString().Substring(0, this.dataGridView3[1, 0].Value.ToString().Length - 2);
                }
                catch
                {
                    this.lbPunkty.Text = "0,00";
                }
                try
                {
                    this.lbObrot.Text = this.dataGridView3[0, 0].Value.ToString().Substring(0, this.dataGridView3[0, 0].Value.ToString().Length - 2);
                }
                catch
                {
                    this.lbObrot.Text = "0,00";
                }
                connection.Open();
                builder = new StringBuilder();
                // The customer filter is passed as a clause with a real @symbol parameter, and the
                // entry-date filter fills {1}, so the sums cover entries from the picker's date
                // onward.
                query = string.Format(this.richTextBox4.Text, " and nex_ob_KHsymbol = @symbol ", entryDateFilter);
                builder.Append(query);
                using (SqlDataAdapter adapter4 = new SqlDataAdapter(builder.ToString(), connection))
                {
                    DataTable table4 = new DataTable();
                    adapter4.SelectCommand.Parameters.AddWithValue("@symbol", this.textSymbol.Text);
                    adapter4.SelectCommand.CommandTimeout = 0;
                    adapter4.Fill(table4);
                    connection.Close();
                    this.dataGridView5.DataSource = table4;
                }
                try
                {
                    // Column 0 is the sum of PunktyPlus and column 1 the sum of PunktyMinus; both
                    // are trimmed the same way as the turnover labels.
                    this.lbPunktyDodane.Text = this.dataGridView5[0, 0].Value.ToString().Substring(0, this.dataGridView5[0, 0].Value.ToString().Length - 2);
                }
                catch
                {
                    this.lbPunktyDodane.Text = "0,00";
                }
                try
                {
                    this.lbPunktyWydane.Text = this.dataGridView5[1, 0].Value.ToString().Substring(0, this.dataGridView5[1, 0].Value.ToString().Length - 2);
                }
                catch
                {
                    this.lbPunktyWydane.Text = "0,00";
                }
                decimal pointsAdded = 0M;
                try
                {
                    // Convert.ToDecimal uses the current culture, so the comma-formatted label
                    // text parses only under a culture with comma decimals; any failure counts as
                    // 0.
                    pointsAdded = Convert.ToDecimal(this.lbPunktyDodane.Text);
                }
                catch
                {
                    pointsAdded = 0M;
                }
                decimal pointsSpent = 0M;
                try
                {
                    pointsSpent = Convert.ToDecimal(this.lbPunktyWydane.Text);
                }
                catch
                {
                    pointsSpent = 0M;
                }
                decimal pointsEarned = 0M;
                try
                {
                    pointsEarned = Convert.ToDecimal(this.lbPunkty.Text);
                }
                catch
                {
                    pointsEarned = 0M;
                }
                // Spent points are stored as negative values (the sum query keeps only PunktyMinus
                // < 0), so adding all three gives the balance. For example, 50 added + 30 earned +
                // (-20) spent = 60.
                this.lbPunktyDostepne.Text = Convert.ToString(pointsAdded + pointsEarned + pointsSpent);
                this.pkt_suma = pointsAdded + pointsSpent + pointsEarned;
                connection.Open();
                builder = new StringBuilder();
                // History template uses the same customer and date filters as the sums, so the
                // grid and the labels cover the same entries.
                query = string.Format(this.richTextBox3.Text, " and nex_ob_KHsymbol = @symbol ", entryDateFilter);
                builder.Append(query);
                using (SqlDataAdapter adapter5 = new SqlDataAdapter(builder.ToString(), connection))
                {
                    DataTable table5 = new DataTable();
                    adapter5.SelectCommand.Parameters.AddWithValue("@symbol", this.textSymbol.Text);
                    adapter5.SelectCommand.CommandTimeout = 0;
                    adapter5.Fill(table5);
                    connection.Close();
                    this.dataGridView4.DataSource = table5;
                    // Unlike the turnover grid, this formatting is not wrapped in try, so a
                    // template without "PKT wydane" or "PKT dodane" columns throws here.
                    this.dataGridView4.Columns["PKT wydane"].DefaultCellStyle.Format = "n2";
                    this.dataGridView4.Columns["PKT wydane"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
                    this.dataGridView4.Columns["PKT dodane"].DefaultCellStyle.Format = "n2";
                    this.dataGridView4.Columns["PKT dodane"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
                }
            }
        }
    }
}
