using System;
using System.Windows.Forms;

namespace program
{
    /// <summary>
    /// Podgląd wydruku: webBrowser1 pokazuje przygotowaną stronę, przycisk Drukuj otwiera okno
    /// drukowania przeglądarki.
    /// </summary>
    public class drukuj : Form
    {
        public WebBrowser webBrowser1;
        private Button btDrukuj;
        private System.ComponentModel.IContainer components = null;

        public drukuj()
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
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.btDrukuj = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 23);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(784, 538);
            this.webBrowser1.TabIndex = 0;
            // 
            // btDrukuj
            // 
            this.btDrukuj.Dock = System.Windows.Forms.DockStyle.Top;
            this.btDrukuj.Location = new System.Drawing.Point(0, 0);
            this.btDrukuj.Name = "btDrukuj";
            this.btDrukuj.Size = new System.Drawing.Size(784, 23);
            this.btDrukuj.TabIndex = 1;
            this.btDrukuj.Text = "Drukuj";
            this.btDrukuj.UseVisualStyleBackColor = true;
            this.btDrukuj.Click += new System.EventHandler(this.btDrukuj_Click);
            // 
            // drukuj
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.btDrukuj);
            this.Name = "drukuj";
            this.Text = "Wydruk";
            this.ResumeLayout(false);

        }

        private void btDrukuj_Click(object sender, EventArgs e)
        {
            try
            {
                webBrowser1.ShowPrintDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Błąd drukowania\r\n" + ex.Message);
            }
        }
    }
}
