/*
 * Shows a searchable grid of contractors from a SQL Server database and acts on the selected one
 * according to the mode string in typ, which is set before the form is shown. Depending on the
 * mode, the user picks a contractor, adds contractors to the nex_loj_KH loyalty table or removes
 * them, prints an HTML agreement for the selected row, or writes points totals into each listed
 * contractor's kh_Komunikat. Dostawca_Load builds the mode's query, fills the grid and reloads the
 * agreement text, and search, clear, cancel and successful child dialogs all rerun it. CellClick
 * stores rekord and suwak so that a reload can restore the selection and scroll position, and
 * wybor acts on the current row. Before closing after a successful pick or insert, ok is set to
 * "tak" for the opener to check.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;


using System.IO;


namespace program
{
    public class Dostawca : Form
    {
        public DataGridView dataGridView1;
        private TextBox textBox1;
        private Button button1;
        private Button button2;
        private Label label1;
        public Button button3;
        public PictureBox piDodaj;
        public PictureBox pictureBox1;
        public LinkLabel liDodaj;
        public LinkLabel liUsun;
        public LinkLabel liDodajZbiorczo;
        public Button btDrukuj;
        /// <summary>
        /// Hidden control. Its text, loaded from the form's resources, is the page wrapper that
        /// btDrukuj_Click fills by replacing {zawartosc} with the agreement body.
        /// </summary>
        private RichTextBox richUmowaHTML;
        /// <summary>
        /// Agreement body. It is reloaded from the 'umowa 01' row of nex_loj_wydruki on every load,
        /// saved back by the Zapisz link, and its {klient} placeholder is replaced with the
        /// contractor name when printing.
        /// </summary>
        private RichTextBox richTextZawartosc;
        private GroupBox groupBox1;
        public LinkLabel liRegulaminEdycja;
        public LinkLabel liRegulaminZapisz;
        public LinkLabel liRegulaminAnuluj;
        private Label label2;
        public Button btNaniesPunky;
        /// <summary>
        /// Hidden control whose resource text is used as a composite format string, with {0}
        /// replaced by each row's symbol in btNaniesPunky_Click.
        /// </summary>
        private RichTextBox richSumaPunktow;
        private GroupBox groupBox4;
        private Label label32;
   /// <summary>
   /// Connection string used by every query here. It must be assigned before the form is shown,
   /// because Dostawca_Load opens it at once.
   /// </summary>
   public    string polacz;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// groupBox1 (agreement editor) and groupBox4 (progress notice) start hidden, and the two
        /// template boxes inside groupBox1 stay hidden and only carry text.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dostawca));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.button3 = new System.Windows.Forms.Button();
            this.liDodaj = new System.Windows.Forms.LinkLabel();
            this.liUsun = new System.Windows.Forms.LinkLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.piDodaj = new System.Windows.Forms.PictureBox();
            this.liDodajZbiorczo = new System.Windows.Forms.LinkLabel();
            this.btDrukuj = new System.Windows.Forms.Button();
            this.richUmowaHTML = new System.Windows.Forms.RichTextBox();
            this.richTextZawartosc = new System.Windows.Forms.RichTextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.richSumaPunktow = new System.Windows.Forms.RichTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.liRegulaminAnuluj = new System.Windows.Forms.LinkLabel();
            this.liRegulaminZapisz = new System.Windows.Forms.LinkLabel();
            this.liRegulaminEdycja = new System.Windows.Forms.LinkLabel();
            this.btNaniesPunky = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label32 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.piDodaj)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(12, 64);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(818, 480);
            this.dataGridView1.TabIndex = 2;
            this.dataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 38);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(318, 20);
            this.textBox1.TabIndex = 3;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(336, 36);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 4;
            this.button1.Text = "Szukaj";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(417, 36);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 5;
            this.button2.Text = "Wyczyść";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label1.Location = new System.Drawing.Point(12, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(167, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "Podaj Symbol, NIP lub fragment Nazwy";
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(691, 35);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(139, 23);
            this.button3.TabIndex = 7;
            this.button3.Text = "Szczegóły transakcji";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // liDodaj
            // 
            this.liDodaj.AutoSize = true;
            this.liDodaj.Location = new System.Drawing.Point(28, 8);
            this.liDodaj.Name = "liDodaj";
            this.liDodaj.Size = new System.Drawing.Size(35, 13);
            this.liDodaj.TabIndex = 9;
            this.liDodaj.TabStop = true;
            this.liDodaj.Text = "Dodaj";
            this.liDodaj.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.liDodaj_LinkClicked);
            // 
            // liUsun
            // 
            this.liUsun.AutoSize = true;
            this.liUsun.Location = new System.Drawing.Point(83, 8);
            this.liUsun.Name = "liUsun";
            this.liUsun.Size = new System.Drawing.Size(32, 13);
            this.liUsun.TabIndex = 17;
            this.liUsun.TabStop = true;
            this.liUsun.Text = "Usuń";
            this.liUsun.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.liUsun_LinkClicked);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = global::program.Properties.Resources.image015;
            this.pictureBox1.Location = new System.Drawing.Point(69, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(15, 13);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 18;
            this.pictureBox1.TabStop = false;
            // 
            // piDodaj
            // 
            this.piDodaj.Cursor = System.Windows.Forms.Cursors.Hand;
            this.piDodaj.Image = global::program.Properties.Resources.image013;
            this.piDodaj.Location = new System.Drawing.Point(14, 8);
            this.piDodaj.Name = "piDodaj";
            this.piDodaj.Size = new System.Drawing.Size(15, 13);
            this.piDodaj.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.piDodaj.TabIndex = 16;
            this.piDodaj.TabStop = false;
            // 
            // liDodajZbiorczo
            // 
            this.liDodajZbiorczo.AutoSize = true;
            this.liDodajZbiorczo.Location = new System.Drawing.Point(121, 8);
            this.liDodajZbiorczo.Name = "liDodajZbiorczo";
            this.liDodajZbiorczo.Size = new System.Drawing.Size(89, 13);
            this.liDodajZbiorczo.TabIndex = 19;
            this.liDodajZbiorczo.TabStop = true;
            this.liDodajZbiorczo.Text = "Dodaj wszystkich";
            this.liDodajZbiorczo.Visible = false;
            this.liDodajZbiorczo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.liDodajZbiorczo_LinkClicked);
            // 
            // btDrukuj
            // 
            this.btDrukuj.Location = new System.Drawing.Point(546, 35);
            this.btDrukuj.Name = "btDrukuj";
            this.btDrukuj.Size = new System.Drawing.Size(139, 23);
            this.btDrukuj.TabIndex = 20;
            this.btDrukuj.Text = "Drukuj - Regulamin";
            this.btDrukuj.UseVisualStyleBackColor = true;
            this.btDrukuj.Click += new System.EventHandler(this.btDrukuj_Click);
            // 
            // richUmowaHTML
            // 
            this.richUmowaHTML.Location = new System.Drawing.Point(6, 139);
            this.richUmowaHTML.Name = "richUmowaHTML";
            this.richUmowaHTML.Size = new System.Drawing.Size(787, 37);
            this.richUmowaHTML.TabIndex = 21;
            this.richUmowaHTML.Text = resources.GetString("richUmowaHTML.Text");
            this.richUmowaHTML.Visible = false;
            // 
            // richTextZawartosc
            // 
            this.richTextZawartosc.Location = new System.Drawing.Point(6, 19);
            this.richTextZawartosc.Name = "richTextZawartosc";
            this.richTextZawartosc.Size = new System.Drawing.Size(787, 393);
            this.richTextZawartosc.TabIndex = 22;
            this.richTextZawartosc.Text = "";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.richSumaPunktow);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.liRegulaminAnuluj);
            this.groupBox1.Controls.Add(this.liRegulaminZapisz);
            this.groupBox1.Controls.Add(this.richUmowaHTML);
            this.groupBox1.Controls.Add(this.richTextZawartosc);
            this.groupBox1.Location = new System.Drawing.Point(31, 74);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(799, 456);
            this.groupBox1.TabIndex = 23;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Edycja umowy - Akceptowany kod HTML";
            this.groupBox1.Visible = false;
            // 
            // richSumaPunktow
            // 
            this.richSumaPunktow.Location = new System.Drawing.Point(235, 73);
            this.richSumaPunktow.Name = "richSumaPunktow";
            this.richSumaPunktow.Size = new System.Drawing.Size(377, 163);
            this.richSumaPunktow.TabIndex = 28;
            this.richSumaPunktow.Text = resources.GetString("richSumaPunktow.Text");
            this.richSumaPunktow.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 415);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(220, 13);
            this.label2.TabIndex = 27;
            this.label2.Text = "Koniec lini: <br>, Nazwa kontrahenta: {klient}";
            // 
            // liRegulaminAnuluj
            // 
            this.liRegulaminAnuluj.AutoSize = true;
            this.liRegulaminAnuluj.Location = new System.Drawing.Point(710, 438);
            this.liRegulaminAnuluj.Name = "liRegulaminAnuluj";
            this.liRegulaminAnuluj.Size = new System.Drawing.Size(36, 13);
            this.liRegulaminAnuluj.TabIndex = 26;
            this.liRegulaminAnuluj.TabStop = true;
            this.liRegulaminAnuluj.Text = "Anuluj";
            this.liRegulaminAnuluj.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.liRegulaminAnuluj_LinkClicked);
            // 
            // liRegulaminZapisz
            // 
            this.liRegulaminZapisz.AutoSize = true;
            this.liRegulaminZapisz.Location = new System.Drawing.Point(754, 438);
            this.liRegulaminZapisz.Name = "liRegulaminZapisz";
            this.liRegulaminZapisz.Size = new System.Drawing.Size(38, 13);
            this.liRegulaminZapisz.TabIndex = 25;
            this.liRegulaminZapisz.TabStop = true;
            this.liRegulaminZapisz.Text = "Zapisz";
            this.liRegulaminZapisz.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.liRegulaminZapisz_LinkClicked);
            // 
            // liRegulaminEdycja
            // 
            this.liRegulaminEdycja.AutoSize = true;
            this.liRegulaminEdycja.Location = new System.Drawing.Point(646, 24);
            this.liRegulaminEdycja.Name = "liRegulaminEdycja";
            this.liRegulaminEdycja.Size = new System.Drawing.Size(39, 13);
            this.liRegulaminEdycja.TabIndex = 24;
            this.liRegulaminEdycja.TabStop = true;
            this.liRegulaminEdycja.Text = "Edycja";
            this.liRegulaminEdycja.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.liRegulaminEdycja_LinkClicked);
            // 
            // btNaniesPunky
            // 
            this.btNaniesPunky.Location = new System.Drawing.Point(691, 8);
            this.btNaniesPunky.Name = "btNaniesPunky";
            this.btNaniesPunky.Size = new System.Drawing.Size(139, 23);
            this.btNaniesPunky.TabIndex = 25;
            this.btNaniesPunky.Text = "Aktualizuj pkt";
            this.btNaniesPunky.UseVisualStyleBackColor = true;
            this.btNaniesPunky.Click += new System.EventHandler(this.btNaniesPunky_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label32);
            this.groupBox4.Location = new System.Drawing.Point(185, 24);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(487, 249);
            this.groupBox4.TabIndex = 31;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Aktualizacja";
            this.groupBox4.Visible = false;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label32.Location = new System.Drawing.Point(24, 66);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(420, 120);
            this.label32.TabIndex = 0;
            this.label32.Text = "Aktualizacja danych \r\n\r\nProszę czekać\r\n\r\nProgram może sprawiać wrażenie zawieszon" +
    "ego";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Dostawca
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(842, 556);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.btNaniesPunky);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btDrukuj);
            this.Controls.Add(this.liDodajZbiorczo);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.liUsun);
            this.Controls.Add(this.piDodaj);
            this.Controls.Add(this.liDodaj);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.liRegulaminEdycja);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Dostawca";
            this.Text = "Kontrahenci";
            this.Load += new System.EventHandler(this.Dostawca_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.piDodaj)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

       
       private System.ComponentModel.IContainer components = null;
       /// <summary>
       /// Mode: "dodajKlienta", "przypiszKlienta", "kontrahent_nasz" or "dostawca". With any other
       /// value no query text is built.
       /// </summary>
       public string typ = "";
       /// <summary>
       /// Result flag for the opener; becomes "tak" after a successful pick, insert or bulk insert.
       /// </summary>
       public string ok = "nie";
       /// <summary>
       /// Any value other than "nie" turns on the limited listing in "kontrahent_nasz" mode.
       /// </summary>
       public string demo = "nie";
       /// <summary>
       /// Index of the last clicked row, or -1 when the grid had no current row. It starts at 0, so
       /// the first reload selects row 0.
       /// </summary>
       public int rekord = 0;
       /// <summary>
       /// First visible row index, restored after each reload so the grid does not jump back to the
       /// top.
       /// </summary>
       public int suwak = 0;
        public Dostawca()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Also serves as the refresh routine, called with null arguments by the buttons and links.
        /// It rebuilds the query from typ, binds the result, restores the selection and re-reads
        /// the agreement text.
        /// </summary>
        private void Dostawca_Load(object sender, EventArgs e)
        {

            using (SqlConnection conn = new SqlConnection(polacz))
            {
                conn.Open();
                StringBuilder a = new StringBuilder();

               

                if (typ == "dodajKlienta")
                {
                    // Contractors not yet in nex_loj_KH, with their date added. The referrer
                    // column name is built from a setting: a setting of 3 selects kh_Pole3, shown
                    // as Polecający.
                    a.Append("select distinct kh_symbol Symbol,adr_NazwaPelna+ CHAR(13)+CHAR(10) +adr_Miejscowosc+ ', ' +adr_Ulica +' '+ adr_NrDomu + case when adr_NrLokalu <>'' then '/'+adr_NrLokalu else '' end + CHAR(13)+CHAR(10) +adr_Telefon as [Nazwa Pełna],adr_NIP NIP,adr_Telefon Telefon, kh_id, kh_Pole" + program.Properties.Settings.Default.khPole + @" Polecający, kh_DataDodania [Dodano do Subiekta] from kh__kontrahent inner join adr__Ewid on adr_IdObiektu=kh_id  where kh_Id not in (select loj_kh_id from nex_loj_KH) and adr_TypAdresu=1 and kh_symbol not like '********************' and kh_symbol+adr_NazwaPelna+adr_nip+kh_symbol+adr_NazwaPelna+adr_nip+kh_symbol+adr_NazwaPelna+adr_nip+kh_symbol+adr_NazwaPelna+adr_nip like '%' + @szukaj + '%'  order by adr_NazwaPelna+ CHAR(13)+CHAR(10) +adr_Miejscowosc+ ', ' +adr_Ulica +' '+ adr_NrDomu + case when adr_NrLokalu <>'' then '/'+adr_NrLokalu else '' end + CHAR(13)+CHAR(10) +adr_Telefon  ");

                }else    if (typ == "przypiszKlienta")
                {
                    // Contractors already in nex_loj_KH, showing loj_kh_data as Data pozyskania
                    // instead of the date added.
                    a.Append("select distinct kh_symbol Symbol,adr_NazwaPelna+ CHAR(13)+CHAR(10) +adr_Miejscowosc+ ', ' +adr_Ulica +' '+ adr_NrDomu + case when adr_NrLokalu <>'' then '/'+adr_NrLokalu else '' end + CHAR(13)+CHAR(10) +adr_Telefon as [Nazwa Pełna],adr_NIP NIP,adr_Telefon Telefon, kh_id, kh_Pole" + program.Properties.Settings.Default.khPole + @" Polecający,  loj_kh_data [Data pozyskania] from kh__kontrahent inner join adr__Ewid on adr_IdObiektu=kh_id inner join nex_loj_KH on kh_Id = loj_kh_id    where adr_TypAdresu=1 and kh_symbol not like '********************' and kh_symbol+adr_NazwaPelna+adr_nip+kh_symbol+adr_NazwaPelna+adr_nip+kh_symbol+adr_NazwaPelna+adr_nip+kh_symbol+adr_NazwaPelna+adr_nip like '%' + @szukaj + '%'  order by adr_NazwaPelna+ CHAR(13)+CHAR(10) +adr_Miejscowosc+ ', ' +adr_Ulica +' '+ adr_NrDomu + case when adr_NrLokalu <>'' then '/'+adr_NrLokalu else '' end + CHAR(13)+CHAR(10) +adr_Telefon  ");


                }else    if (typ == "kontrahent_nasz")
                {
                    // Demo mode disables searching and caps the list at 20 rows through top 20.
                    if (demo == "nie")
                    {
                        // Same member list as przypiszKlienta, plus the caretaker's name through a
                        // left join. Contractors with no caretaker still appear, showing 'Brak
                        // opiekuna'.
                        a.Append("select distinct kh_symbol Symbol,adr_NazwaPelna+ CHAR(13)+CHAR(10) +adr_Miejscowosc+ ', ' +adr_Ulica +' '+ adr_NrDomu + case when adr_NrLokalu <>'' then '/'+adr_NrLokalu else '' end + CHAR(13)+CHAR(10) +adr_Telefon as [Nazwa Pełna],adr_NIP NIP,adr_Telefon Telefon, kh_id, kh_Pole" + program.Properties.Settings.Default.khPole + @" Polecający, case when uz_Nazwisko is null then 'Brak opiekuna' else  uz_Nazwisko+' '+uz_Imie end Opiekun,  loj_kh_data [Data pozyskania] from kh__kontrahent inner join adr__Ewid on adr_IdObiektu=kh_id inner join nex_loj_KH on kh_Id = loj_kh_id left join pd_Uzytkownik  on kh_IdOpiekun = uz_Id    where adr_TypAdresu=1 and kh_symbol not like '********************' and kh_symbol+adr_NazwaPelna+adr_nip+kh_symbol+adr_NazwaPelna+adr_nip+kh_symbol+adr_NazwaPelna+adr_nip+kh_symbol+adr_NazwaPelna+adr_nip like '%' + @szukaj + '%'  order by adr_NazwaPelna+ CHAR(13)+CHAR(10) +adr_Miejscowosc+ ', ' +adr_Ulica +' '+ adr_NrDomu + case when adr_NrLokalu <>'' then '/'+adr_NrLokalu else '' end + CHAR(13)+CHAR(10) +adr_Telefon  ");
                    }
                    else
                    {
                        button1.Enabled = false;
                        textBox1.Enabled = false;
                        label1.Text+= " - Demo nie obsługuje wyszukiwania i prezentuje 20 klientów";
                        a.Append("select distinct top 20 kh_symbol Symbol,adr_NazwaPelna+ CHAR(13)+CHAR(10) +adr_Miejscowosc+ ', ' +adr_Ulica +' '+ adr_NrDomu + case when adr_NrLokalu <>'' then '/'+adr_NrLokalu else '' end + CHAR(13)+CHAR(10) +adr_Telefon as [Nazwa Pełna],adr_NIP NIP,adr_Telefon Telefon, kh_id, kh_Pole" + program.Properties.Settings.Default.khPole + @" Polecający, case when uz_Nazwisko is null then 'Brak opiekuna' else  uz_Nazwisko+' '+uz_Imie end Opiekun, loj_kh_data [Data pozyskania] from kh__kontrahent inner join adr__Ewid on adr_IdObiektu=kh_id inner join nex_loj_KH on kh_Id = loj_kh_id  left join pd_Uzytkownik  on kh_IdOpiekun = uz_Id   where adr_TypAdresu=1 and kh_symbol not like '********************' and kh_symbol+adr_NazwaPelna+adr_nip+kh_symbol+adr_NazwaPelna+adr_nip+kh_symbol+adr_NazwaPelna+adr_nip+kh_symbol+adr_NazwaPelna+adr_nip like '%' + @szukaj + '%'  order by adr_NazwaPelna+ CHAR(13)+CHAR(10) +adr_Miejscowosc+ ', ' +adr_Ulica +' '+ adr_NrDomu + case when adr_NrLokalu <>'' then '/'+adr_NrLokalu else '' end + CHAR(13)+CHAR(10) +adr_Telefon  ");
                    }


                } if (typ == "dostawca")
                    {
                     // Every contractor with a type 1 address, whether or not it is in the loyalty
                     // table.
                     a.Append("select distinct kh_symbol Symbol,adr_NazwaPelna+ CHAR(13)+CHAR(10) +adr_Miejscowosc+ ', ' +adr_Ulica +' '+ adr_NrDomu + case when adr_NrLokalu <>'' then '/'+adr_NrLokalu else '' end + CHAR(13)+CHAR(10) +adr_Telefon as [Nazwa Pełna],adr_NIP NIP,adr_Telefon Telefon, kh_id, kh_Pole" + program.Properties.Settings.Default.khPole + @" Polecający, kh_DataDodania [Dodano do Subiekta] from kh__kontrahent inner join adr__Ewid on adr_IdObiektu=kh_id  where adr_TypAdresu=1 and kh_symbol not like '********************' and kh_symbol+adr_NazwaPelna+adr_nip+kh_symbol+adr_NazwaPelna+adr_nip+kh_symbol+adr_NazwaPelna+adr_nip+kh_symbol+adr_NazwaPelna+adr_nip like '%' + @szukaj + '%'  order by adr_NazwaPelna+ CHAR(13)+CHAR(10) +adr_Miejscowosc+ ', ' +adr_Ulica +' '+ adr_NrDomu + case when adr_NrLokalu <>'' then '/'+adr_NrLokalu else '' end + CHAR(13)+CHAR(10) +adr_Telefon  ");
           
                    
                
                }
               
                using (SqlDataAdapter dataAadapter = new SqlDataAdapter(a.ToString(), conn))
                {
                    DataTable dataTable = new DataTable();
                    // Spaces become wildcards, so "jan kow" gives '%jan%kow%' and matches both
                    // words in that order with anything between them.
                    dataAadapter.SelectCommand.Parameters.AddWithValue("@szukaj", textBox1.Text.ToString().Replace(" ", "%"));
                    // A timeout of 0 lets the query run without limit, since the LIKE over the
                    // concatenated columns scans every row.
                    dataAadapter.SelectCommand.CommandTimeout = 0;
                    dataAadapter.Fill(dataTable);
                    conn.Close();

                    dataGridView1.DataSource = dataTable;
                    // The id stays in the bound table, where wybor, liUsun and the bulk insert
                    // read it from Cells["kh_id"].
                    dataGridView1.Columns["kh_id"].Visible = false;
                    // Only one of the two date columns exists in a given mode. Looking up the
                    // missing name yields null, the property access throws, and the catch formats
                    // the other column instead.
                    try
                    {
                        dataGridView1.Columns["Data pozyskania"].DefaultCellStyle.Format = "yyyy-MM-dd";
                    }
                    catch
                    {
                        dataGridView1.Columns["Dodano do Subiekta"].DefaultCellStyle.Format = "yyyy-MM-dd";
                    }
                    // rekord or suwak may point past the end of a shorter result after a search.
                    // The exception is swallowed and the grid keeps its default position.
                    try
                    {
                        
                        dataGridView1.CurrentCell = dataGridView1.Rows[rekord].Cells[0];
                        dataGridView1.FirstDisplayedScrollingRowIndex = suwak;
                    }
                    catch
                    {
                    }
                    try
                    {
                        DataTable dataTable1 = new DataTable();

                        conn.Open();
                        // The connection is closed before Fill. Fill opens a closed connection
                        // itself and closes it again afterwards.
                        SqlDataAdapter dataAadapter1 = new SqlDataAdapter("SELECT * FROM [nex_loj_wydruki] where wyd_rodzaj='umowa 01'", conn);

                        conn.Close();


                        dataAadapter1.Fill(dataTable1);
                        // Takes the second column of the first 'umowa 01' row. If there is no row,
                        // the exception is swallowed and the editor keeps its previous text.
                        richTextZawartosc.Text = dataTable1.Rows[0][1].ToString();
                    }
                    catch
                    { 
                    
                    }

                } 

            }
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report index -1, so double-clicking a header does not act.
            if (e.RowIndex > -1 && e.ColumnIndex > -1)
            {
                wybor();
            }
        }

        /// <summary>
        /// Acts on dataGridView1.CurrentRow according to typ. rekord only gates the action: after a
        /// click on a grid with no current row it is -1, and nothing happens.
        /// </summary>
        private void wybor()
        {
            try
            {


                // In the pick modes the form only flags success and closes, leaving the selected
                // row in the public grid.
                if (rekord > -1 && typ == "dostawca")
                {
                    ok = "tak";
                    this.Close();

                }

                if (rekord > -1 && typ == "przypiszKlienta")
                {
                    ok = "tak";
                    this.Close();

                }
                if (rekord > -1 && typ == "kontrahent_nasz")
                {
                    ok = "tak";
                    // Opens the details dialog prefilled from the current row. Column names here
                    // differ in case from the SQL aliases, which works because DataGridView column
                    // lookup by name ignores case.
                    szczegKH f = new szczegKH();
                    f.polacz = polacz;
                    f.textSymbol.Text = dataGridView1.CurrentRow.Cells["symbol"].Value.ToString();
                    f.textNazwa.Text = dataGridView1.CurrentRow.Cells["nazwa pełna"].Value.ToString();
                    f.textNip.Text = dataGridView1.CurrentRow.Cells["nip"].Value.ToString();
                    f.textAdres.Text = dataGridView1.CurrentRow.Cells["telefon"].Value.ToString();

                    try
                    {
                        // Expects the stored acquisition date as eight digits, for example
                        // "20240131". Any other text, including a value formatted as a full
                        // DateTime, falls to the catch.
                        DateTime dt = System.DateTime.ParseExact(dataGridView1.CurrentRow.Cells["data pozyskania"].Value.ToString(), "yyyyMMdd", null);

                        f.dateTimePicker1.Value = dt;
                    }
                    catch
                    {
                        // Fixed fallback shown in the date picker when the stored value cannot be
                        // parsed.
                        f.dateTimePicker1.Value = Convert.ToDateTime("1990-01-01");
                    }

                    // A contractor that already has a referrer cannot be given another one from
                    // the dialog.
                    if (dataGridView1.CurrentRow.Cells["polecający"].Value.ToString() != "")
                    {
                        f.liDodaj.Enabled = false;
                        f.textPolecajacy.Text = dataGridView1.CurrentRow.Cells["polecający"].Value.ToString();
                    }
                    f.ShowDialog();
     
                    // The dialog reports changes through its own ok flag, and only then is the
                    // list reloaded.
                    if (f.ok == "tak")
                    {
                        button1_Click(null, null);
                    }
                }
      

                // Inserts the selected contractor with an empty referrer. The query for this mode
                // lists only contractors not yet in the table, so each one can be added once from
                // here.
                if (rekord > -1 && typ == "dodajKlienta")
                {
                    //zapisz do DB
                    SqlConnection conn = new SqlConnection(polacz);
                    string txt = "insert into nex_loj_KH (loj_kh_id,loj_kh_symbol,loj_kh_polecajacy,loj_kh_data) values (@id,@symbol,'',@data)";
                    SqlCommand s = new SqlCommand(txt, conn);
                    s.Parameters.AddWithValue("@id", dataGridView1.CurrentRow.Cells["kh_id"].Value);
                    s.Parameters.AddWithValue("@symbol", dataGridView1.CurrentRow.Cells["symbol"].Value.ToString());
                    // Eight digits as yyyyMMdd, the form in which the date is read back.
                    s.Parameters.AddWithValue("@data", DateTime.Now.ToString("yyyyMMdd"));
                    conn.Open();
                    try
                    {
                        s.ExecuteNonQuery();
                    }
                    catch
                    {
                        // The insert failed, for example on a duplicate or an invalid symbol. The
                        // form stays open with ok unchanged so the user can choose again.
                        System.Windows.Forms.MessageBox.Show("Nie dodano kontrahenta, błąd w Symbolu");
                        conn.Close();
return;
                    }
                    conn.Close();
                    this.ok = "tak";
                    this.Close();

                   

                }
            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing current row, is reported and leaves ok
                // unchanged.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Search: reloads using the current text box content as the filter.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Dostawca_Load(null, null);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Clearing the filter makes the pattern '%%', which lists every row of the mode.
            textBox1.Text = "";
            Dostawca_Load(null, null);
        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {

            
            // Stored on every click so a later reload and wybor agree on which row was chosen.
            rekord = dataGridView1.CurrentRow == null ? -1 : dataGridView1.CurrentRow.Index;

            suwak = dataGridView1.FirstDisplayedScrollingRowIndex;
    
        
        }

        private void button3_Click(object sender, EventArgs e)
        {
            wybor();
        }

        private void btDodajKh_Click(object sender, EventArgs e)
        {
      
        }

        /// <summary>
        /// In the member list this opens a second instance of this form in add mode, with removing,
        /// details, printing and editing turned off and bulk add shown. The list reloads only if
        /// something was added. In add mode the link adds the selected row directly.
        /// </summary>
        private void liDodaj_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (typ == "kontrahent_nasz")
            {
                Dostawca dos = new Dostawca();
                dos.Text = "Dodaj klienta do programu lojalnościowego";
                dos.polacz = this.polacz;

                dos.typ = "dodajKlienta";
                dos.demo = demo;
                dos.liUsun.Enabled = false;
                dos.liDodajZbiorczo.Visible = true;
                dos.button3.Enabled = false;
                dos.btDrukuj.Visible = false;
                dos.liRegulaminEdycja.Visible = false;
                dos.ShowDialog();
                if (dos.ok == "tak")
                {
                    Dostawca_Load(null, null);
                }
            }
            else
                if (typ == "dodajKlienta")
                {
                    wybor();
                }
        }

        private void liUsun_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DialogResult dialogResult = MessageBox.Show("Usunąć kontrahenta z programu lojalnościowego?", "Usuń", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            if (dialogResult == DialogResult.No)
            {
            }
            if (dialogResult == DialogResult.Yes)
            {
                try
                {

                    SqlConnection sqlConnection1 = new SqlConnection(polacz);

                    // Finds contractors whose referrer field holds the selected symbol. Any match
                    // blocks the removal, so a member who referred others cannot be removed.
                    string sql = @"select distinct kh_symbol Symbol,adr_NazwaPelna+ CHAR(13)+CHAR(10) +adr_Miejscowosc+ ', ' +adr_Ulica +' '+ adr_NrDomu + case when adr_NrLokalu <>'' then '/'+adr_NrLokalu else '' end + CHAR(13)+CHAR(10) +adr_Telefon as [Nazwa Pełna],adr_NIP NIP,adr_Telefon Telefon, kh_id from kh__kontrahent inner join adr__Ewid on adr_IdObiektu=kh_id  where adr_TypAdresu=1 and kh_symbol not like '********************' and kh_pole" + program.Properties.Settings.Default.khPole.ToString() + @"= @symbol  order by adr_NazwaPelna+ CHAR(13)+CHAR(10) +adr_Miejscowosc+ ', ' +adr_Ulica +' '+ adr_NrDomu + case when adr_NrLokalu <>'' then '/'+adr_NrLokalu else '' end + CHAR(13)+CHAR(10) +adr_Telefon  ";

                    SqlDataAdapter dataadapter1 = new SqlDataAdapter(sql, sqlConnection1);
                    dataadapter1.SelectCommand.Parameters.AddWithValue("@symbol", dataGridView1.CurrentRow.Cells["symbol"].Value.ToString());
                    DataTable dtm = new DataTable();
                    sqlConnection1.Open();
                    dataadapter1.SelectCommand.CommandTimeout = 0;
                    dataadapter1.Fill(dtm);
                    sqlConnection1.Close();
                    if (dtm.Rows.Count > 0)
                    {
                        MessageBox.Show("Nie można usunąc Klienta do którego są przypisani Klienci");
                    }
                    else
                    {
                        // A member who has a referrer is also kept. Only members that neither
                        // refer anyone nor have a referrer can be deleted.
                        if (dataGridView1.CurrentRow.Cells["polecający"].Value.ToString() != "")
                        {
                            MessageBox.Show("Nie można usunąc klienta przypisanego do: " + dataGridView1.CurrentRow.Cells["polecający"].Value.ToString());
                        }
                        else
                        {
                            // Removes only the loyalty table row; the contractor record itself is
                            // untouched.
                            string txt1 = @"delete from nex_loj_KH where loj_kh_id = @id";
                            SqlCommand s1 = new SqlCommand(txt1, sqlConnection1);
                            s1.Parameters.AddWithValue("@id", dataGridView1.CurrentRow.Cells["kh_id"].Value);
                            sqlConnection1.Open();
                            try
                            {
                                s1.ExecuteNonQuery();
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                            finally
                            {
                                // The list reloads even when the delete failed, so the grid shows
                                // the table's actual state.
                                sqlConnection1.Close();
                                button1_Click(null, null);

                            }

                        }
                    }


                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }



            }
        }

        /// <summary>
        /// Inserts every row currently shown, meaning the filtered list. Each row uses its own
        /// connection, and a failing insert, such as a duplicate, is skipped silently.
        /// </summary>
        private void liDodajZbiorczo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DialogResult dialogResult = MessageBox.Show("Dodać wszystkich do programu lojalnościowego?", "Dodaj wszystkich", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            if (dialogResult == DialogResult.No)
            {
            }
            if (dialogResult == DialogResult.Yes)
            {

                foreach (DataGridViewRow r in dataGridView1.Rows)
                {
                    //zapisz do DB
                    SqlConnection conn = new SqlConnection(polacz);
                    string txt = "insert into nex_loj_KH (loj_kh_id,loj_kh_symbol,loj_kh_polecajacy,loj_kh_data) values (@id,@symbol,'',@data)";
                    SqlCommand s = new SqlCommand(txt, conn);
                    s.Parameters.AddWithValue("@id", r.Cells["kh_id"].Value);
                    s.Parameters.AddWithValue("@symbol", r.Cells["symbol"].Value.ToString());
                    s.Parameters.AddWithValue("@data", DateTime.Now.ToString("yyyyMMdd"));
                    conn.Open();
                    try
                    {
                        s.ExecuteNonQuery();
                    }
                    catch
                    {
                    }
                    conn.Close();
                }
                // ok is set even if every insert failed, so the opener always reloads.
                this.ok = "tak";
                this.Close();

            }
        }

        /// <summary>
        /// Writes the filled agreement into umowa.html in the temp folder using Windows-1250
        /// encoding, then shows it in the print dialog's browser.
        /// </summary>
        private void btDrukuj_Click(object sender, EventArgs e)
        {
            try
            {
                String docPath = Path.GetTempPath();
               

                // Opening in append mode creates the file if it is missing, so the existence check
                // below always finds it.
                StreamWriter sw = new StreamWriter(docPath + "umowa.html", true, System.Text.Encoding.GetEncoding("Windows-1250"));
                sw.Close();

                if (System.IO.File.Exists(docPath + "umowa.html"))
                {
                    System.IO.File.Delete(docPath + "umowa.html");
                    // Deleting and recreating the file empties any earlier content. Together with
                    // the next writer, the file starts with two blank lines before the HTML.
                    StreamWriter sw1 = new StreamWriter(docPath + "umowa.html", true, System.Text.Encoding.GetEncoding("Windows-1250"));
                    sw1.WriteLine("");

                    sw1.Close();
                }
                StreamWriter sw2 = new StreamWriter(docPath + "umowa.html", true, System.Text.Encoding.GetEncoding("Windows-1250"));
                sw2.WriteLine("");
                // Substitution runs inside out: {klient} in the body becomes the selected row's
                // full name with line breaks turned into <br>, and that body then replaces
                // {zawartosc} in the page wrapper.
                sw2.WriteLine(richUmowaHTML.Text.ToString().Replace("{zawartosc}", richTextZawartosc.Text.ToString().Replace("{klient}", dataGridView1.CurrentRow.Cells["Nazwa pełna"].Value.ToString().Replace("\r\n", "<br>"))));
                sw2.Flush();
                sw2.Close();
                string fileName = docPath + "umowa.html";
                drukuj frmBrowser = new drukuj();
                // The browser loads the page through a file URI built from the absolute temp path.
                frmBrowser.webBrowser1.Navigate(new Uri(fileName));
                frmBrowser.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void liRegulaminEdycja_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only shows the editor. The text in it was already loaded by Dostawca_Load.
            groupBox1.Visible = true;
        }

        private void liRegulaminZapisz_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SqlConnection conn = new SqlConnection(polacz);
        // Single quotes are doubled so that text containing an apostrophe stays inside the SQL
        // string literal.
        string    txt = "update [nex_loj_wydruki] set wyd_tresc = '" + richTextZawartosc.Text.ToString().Replace("'","''") + "' where wyd_rodzaj='umowa 01'";
            SqlCommand command = new SqlCommand(txt, conn);
            try
            {
                conn.Open();
                command.ExecuteNonQuery();
            }
            catch(Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Błąd zapisu\r\n"+ex.Message);
            }
            conn.Close();

            // The editor closes even after a failed save, and the error message is the only sign
            // of the failure.
            groupBox1.Visible = false;

        }

        private void liRegulaminAnuluj_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Cancel discards edits by reloading, which re-reads the saved text from the database.
            Dostawca_Load(null,null);
            groupBox1.Visible = false;
        }

        /// <summary>
        /// For every grid row, runs the statement built from the hidden template. If that fails, it
        /// runs an inline statement that writes a points summary, and if that also fails it clears
        /// kh_Komunikat. Every row gets one of the three attempts, and a failure of all three is
        /// ignored.
        /// </summary>
        private void btNaniesPunky_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Aktualizacja punktów w katrotece kontarhenta\r\nPunkty zostaną naniesione do Kontrahent\\zakładka Opis\\pole: wyświetlany komunikat przy wystawianiu dokumentów\r\n\r\nOperacja może potrwać długo");
            groupBox4.Visible = true;
            // Forces the progress notice to paint before the loop blocks the UI thread.
            this.Refresh();

            SqlConnection conn = new SqlConnection(polacz);
            conn.Open();
            foreach (DataGridViewRow x in dataGridView1.Rows)
            {
                // Quotes in the symbol are doubled before it is placed inside SQL literals in all
                // three statements.
                string symbol = x.Cells["Symbol"].Value.ToString().Replace("'", "''");
                // Any other braces in the template would make string.Format throw here, outside
                // the try blocks.
                string txt = string.Format(richSumaPunktow.Text, symbol);
                SqlCommand command = new SqlCommand(txt, conn);


                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                      // Sums the points added and deducted for the symbol from the member's
                      // loj_kh_data onward. An example result is "Suma punktów naliczonych do
                      // 2024-05-01 10:30 = 120pkt". The VARCHAR(16) style 120 keeps the date and
                      // time only to the minute.
                      txt = @"declare @kh varchar(40)
set @kh = '{khSymbol}' 
declare @data varchar(40)
set @data = (SELECT [loj_kh_data]  FROM [nex_loj_KH] where loj_kh_symbol=@kh)

 update kh__kontrahent set kh_Komunikat=(SELECT
 --sum([nex_ob_PunktyPlus])+sum([nex_ob_PunktyMinus]) [reczne] ,
 'Suma punktów naliczonych do '+ CONVERT(VARCHAR(16), SYSDATETIME(), 120)+' = '+convert(varchar(250), sum([nex_ob_PunktyPlus])+sum([nex_ob_PunktyMinus]) , 1) +'pkt' 
 FROM [nex_loj_pozycje] where (nex_ob_PunktyPlus>0 or nex_ob_PunktyMinus<0)   and nex_ob_KHsymbol = @kh   and nex_ob_Termin >=@data ) where kh_symbol='" + symbol + "'";

                    // The placeholder gets the already escaped symbol, and the final where clause
                    // uses it as well.
                    SqlCommand command1 = new SqlCommand(txt.Replace("{khSymbol}",symbol), conn);
                    try
                    {
                        command1.ExecuteNonQuery();
                    }
                    catch(Exception ex1)
                    {
                         // Last resort: an empty message rather than a stale points total.
                         txt = @"update kh__kontrahent set kh_Komunikat='' where kh_symbol='" + symbol + "'";

                        SqlCommand command2 = new SqlCommand(txt, conn);
                        try
                        {
                            command2.ExecuteNonQuery();
                        }
                        catch(Exception ex2)
                        {
                        }


                    }

                }

         
           

            }



            conn.Close();
            groupBox4.Visible = false;
            this.Refresh();
            // Reports the number of grid rows processed, not the number of updates that succeeded.
            MessageBox.Show("Wykonano:" + dataGridView1.Rows.Count.ToString() + " zmian");

        }
    }
}
