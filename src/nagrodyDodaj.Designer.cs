namespace program
{
    partial class nagrodyDodaj
    {
        /// <summary>
        /// Wymagana zmienna projektanta.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Wyczyść wszystkie używane zasoby.
        /// </summary>
        /// <param name="disposing">prawda, jeżeli zarządzane zasoby powinny zostać zlikwidowane; Fałsz w przeciwnym wypadku.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kod generowany przez Projektanta składników

        /// <summary>
        /// Wymagana metoda obsługi projektanta — nie należy modyfikować
        /// jej zawartości w edytorze kodu.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nagrodyDodaj));
            this.btPopraw = new System.Windows.Forms.Button();
            this.btZapisz = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.nrGranica = new System.Windows.Forms.NumericUpDown();
            this.textSymbol = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textNazwa = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textOpis = new System.Windows.Forms.TextBox();
            this.chAktywna = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nrGranica)).BeginInit();
            this.SuspendLayout();
            // 
            // btPopraw
            // 
            this.btPopraw.Location = new System.Drawing.Point(521, 220);
            this.btPopraw.Name = "btPopraw";
            this.btPopraw.Size = new System.Drawing.Size(109, 23);
            this.btPopraw.TabIndex = 20;
            this.btPopraw.Text = "Popraw";
            this.btPopraw.UseVisualStyleBackColor = true;
            this.btPopraw.Click += new System.EventHandler(this.btPopraw_Click);
            // 
            // btZapisz
            // 
            this.btZapisz.Location = new System.Drawing.Point(521, 220);
            this.btZapisz.Name = "btZapisz";
            this.btZapisz.Size = new System.Drawing.Size(109, 23);
            this.btZapisz.TabIndex = 19;
            this.btZapisz.Text = "Zapisz";
            this.btZapisz.UseVisualStyleBackColor = true;
            this.btZapisz.Click += new System.EventHandler(this.btZapisz_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 225);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = "Punkty:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "Symbol";
            // 
            // nrGranica
            // 
            this.nrGranica.Location = new System.Drawing.Point(56, 223);
            this.nrGranica.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.nrGranica.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nrGranica.Name = "nrGranica";
            this.nrGranica.Size = new System.Drawing.Size(120, 20);
            this.nrGranica.TabIndex = 12;
            this.nrGranica.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // textSymbol
            // 
            this.textSymbol.Location = new System.Drawing.Point(56, 12);
            this.textSymbol.MaxLength = 20;
            this.textSymbol.Name = "textSymbol";
            this.textSymbol.Size = new System.Drawing.Size(283, 20);
            this.textSymbol.TabIndex = 11;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 41);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 13);
            this.label4.TabIndex = 22;
            this.label4.Text = "Nazwa:";
            // 
            // textNazwa
            // 
            this.textNazwa.Location = new System.Drawing.Point(56, 38);
            this.textNazwa.MaxLength = 255;
            this.textNazwa.Name = "textNazwa";
            this.textNazwa.Size = new System.Drawing.Size(574, 20);
            this.textNazwa.TabIndex = 21;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 67);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(31, 13);
            this.label5.TabIndex = 24;
            this.label5.Text = "Opis:";
            // 
            // textOpis
            // 
            this.textOpis.Location = new System.Drawing.Point(56, 64);
            this.textOpis.MaxLength = 1800;
            this.textOpis.Multiline = true;
            this.textOpis.Name = "textOpis";
            this.textOpis.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textOpis.Size = new System.Drawing.Size(574, 153);
            this.textOpis.TabIndex = 23;
            // 
            // chAktywna
            // 
            this.chAktywna.AutoSize = true;
            this.chAktywna.Checked = true;
            this.chAktywna.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chAktywna.Location = new System.Drawing.Point(346, 15);
            this.chAktywna.Name = "chAktywna";
            this.chAktywna.Size = new System.Drawing.Size(122, 17);
            this.chAktywna.TabIndex = 25;
            this.chAktywna.Text = "Aktywna (Dostępna)";
            this.chAktywna.UseVisualStyleBackColor = true;
            // 
            // nagrodyDodaj
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 252);
            this.Controls.Add(this.chAktywna);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textOpis);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textNazwa);
            this.Controls.Add(this.btPopraw);
            this.Controls.Add(this.btZapisz);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nrGranica);
            this.Controls.Add(this.textSymbol);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "nagrodyDodaj";
            this.Text = "Dodaj/Popraw nagrodę";
            this.Load += new System.EventHandler(this.nagrodyDodaj_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nrGranica)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        public System.Windows.Forms.Button btPopraw;
        public System.Windows.Forms.Button btZapisz;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.NumericUpDown nrGranica;
        public System.Windows.Forms.TextBox textSymbol;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.TextBox textNazwa;
        public System.Windows.Forms.TextBox textOpis;
        public System.Windows.Forms.CheckBox chAktywna;







    }
}
