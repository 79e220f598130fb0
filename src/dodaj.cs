/*
 * A dialog that adds or edits a loyalty-program row in the SQL Server table nex_loj_grupy. The
 * caller sets polacz and fills the public controls before a button click. btZapisz_Click rejects a
 * trimmed name that already exists and then inserts a row. btPopraw_Click updates the row found by
 * its name. Both handlers close the form on success and show the exception message on failure.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace program
{
public class dodaj : System.Windows.Forms.Form
{

    /// <summary>
    /// Connection string used by both click handlers to open a new SqlConnection, so it must be set
    /// before either button is clicked.
    /// </summary>
    public  string polacz;
    public string typ = "";
    public string ok = "nie";
	private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label label1;
    public System.Windows.Forms.TextBox textNazwa;
    private System.Windows.Forms.Label label2;
    public System.Windows.Forms.NumericUpDown nrGranica;
    private System.Windows.Forms.Label label3;
    /// <summary>
    /// The minimum's decimal scale flag is 2, so the lowest allowed value is 0.01 and the upper
    /// bound is 999999, shown with two decimals.
    /// </summary>
    public System.Windows.Forms.NumericUpDown nrPunkty;
    public System.Windows.Forms.CheckBox chRabat;
    public System.Windows.Forms.Button btZapisz;
    public System.Windows.Forms.Button btPopraw;
    private System.Windows.Forms.Label label4;
    public System.Windows.Forms.CheckBox chAktywna;

	public dodaj()
	{
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		// Only managed components are released, and only on an explicit Dispose, not during
		// finalization.
		if( disposing )
		{
			if (components != null) 
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dodaj));
            this.textNazwa = new System.Windows.Forms.TextBox();
            this.nrGranica = new System.Windows.Forms.NumericUpDown();
            this.nrPunkty = new System.Windows.Forms.NumericUpDown();
            this.chRabat = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btZapisz = new System.Windows.Forms.Button();
            this.btPopraw = new System.Windows.Forms.Button();
            this.chAktywna = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nrGranica)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nrPunkty)).BeginInit();
            this.SuspendLayout();
            // 
            // textNazwa
            // 
            this.textNazwa.Location = new System.Drawing.Point(183, 12);
            this.textNazwa.MaxLength = 20;
            this.textNazwa.Name = "textNazwa";
            this.textNazwa.Size = new System.Drawing.Size(283, 20);
            this.textNazwa.TabIndex = 0;

            // 
            // nrGranica
            // 
            this.nrGranica.Location = new System.Drawing.Point(183, 38);
            this.nrGranica.Maximum = new decimal(new int[] {999999, 0, 0, 0});
            this.nrGranica.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.nrGranica.Name = "nrGranica";
            this.nrGranica.Size = new System.Drawing.Size(120, 20);
            this.nrGranica.TabIndex = 1;
            this.nrGranica.Value = new decimal(new int[] {1, 0, 0, 0});
            // 
            // nrPunkty
            // 
            this.nrPunkty.DecimalPlaces = 2;
            this.nrPunkty.Location = new System.Drawing.Point(183, 64);
            this.nrPunkty.Maximum = new decimal(new int[] {999999, 0, 0, 0});
            this.nrPunkty.Minimum = new decimal(new int[] {1, 0, 0, 131072});
            this.nrPunkty.Name = "nrPunkty";
            this.nrPunkty.Size = new System.Drawing.Size(120, 20);
            this.nrPunkty.TabIndex = 2;
            this.nrPunkty.Value = new decimal(new int[] {1, 0, 0, 0});
            // 
            // chRabat
            // 
            this.chRabat.AutoSize = true;
            this.chRabat.Checked = true;
            this.chRabat.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chRabat.Location = new System.Drawing.Point(183, 91);
            this.chRabat.Name = "chRabat";
            this.chRabat.Size = new System.Drawing.Size(85, 17);
            this.chRabat.TabIndex = 3;
            this.chRabat.Text = "Toleruj rabat";
            this.chRabat.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(165, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Nazwa programu lojalnościowego";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(76, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Granica (skok)";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 66);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Punkty";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 92);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(104, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Naliczaj przy rabacie";
            // 
            // btZapisz
            // 
            this.btZapisz.Location = new System.Drawing.Point(357, 113);
            this.btZapisz.Name = "btZapisz";
            this.btZapisz.Size = new System.Drawing.Size(109, 23);
            this.btZapisz.TabIndex = 8;
            this.btZapisz.Text = "Zapisz";
            this.btZapisz.UseVisualStyleBackColor = true;
            this.btZapisz.Click += new System.EventHandler(this.btZapisz_Click);
            // 
            // btPopraw
            // 
            this.btPopraw.Location = new System.Drawing.Point(357, 113);
            this.btPopraw.Name = "btPopraw";
            this.btPopraw.Size = new System.Drawing.Size(109, 23);
            this.btPopraw.TabIndex = 9;
            this.btPopraw.Text = "Popraw";
            this.btPopraw.UseVisualStyleBackColor = true;
            this.btPopraw.Click += new System.EventHandler(this.btPopraw_Click);
            // 
            // chAktywna
            // 
            this.chAktywna.AutoSize = true;
            this.chAktywna.Checked = true;
            this.chAktywna.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chAktywna.Location = new System.Drawing.Point(399, 41);
            this.chAktywna.Name = "chAktywna";
            this.chAktywna.Size = new System.Drawing.Size(67, 17);
            this.chAktywna.TabIndex = 10;
            this.chAktywna.Text = "Aktywna";
            this.chAktywna.UseVisualStyleBackColor = true;
            // 
            // dodaj
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(478, 146);
            this.Controls.Add(this.chAktywna);
            this.Controls.Add(this.btPopraw);
            this.Controls.Add(this.btZapisz);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chRabat);
            this.Controls.Add(this.nrPunkty);
            this.Controls.Add(this.nrGranica);
            this.Controls.Add(this.textNazwa);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "dodaj";
            this.Text = "Dodaj /Popraw Program Lojalnościowy";
            this.Load += new System.EventHandler(this.dodaj_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nrGranica)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nrPunkty)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
	#endregion

        private void dodaj_Load(object sender, System.EventArgs e)
        {
        }

    private void btZapisz_Click(object sender, System.EventArgs e)
    {

            SqlConnection conn = new SqlConnection(polacz);
            try
            {
                conn.Open();
                //sprawdzam czy jest już program o takiej nazwie
                SqlDataAdapter adapter = new SqlDataAdapter
                    ("Select nex_gr_nazwa id ,nex_gr_nazwa nazwa " +
                        "from nex_loj_grupy  " +
                        "where LTRIM(RTRIM(nex_gr_nazwa)) = @nazwa " 
                        + "order by nex_gr_nazwa ", conn);
                // Both sides are trimmed, so an entry of " Abc " matches a stored "Abc  " and
                // counts as a duplicate.
                adapter.SelectCommand.Parameters.AddWithValue("@nazwa", textNazwa.Text.ToString().Trim());
                DataTable dt = new DataTable();
                adapter.Fill(dt);

                //jeżeli jest już taki to wyswietlam komunikat i nie zapisuje
                if (dt.Rows.Count > 0)
                {
                    MessageBox.Show("Istnieje program o takiej nazwie");
                }
                else
                {
                    // The duplicate check runs before this empty-name check, so a blank entry
                    // reports a duplicate if a blank-named row already exists.
                    if (textNazwa.Text.ToString().Trim() == "")
                    {
                        MessageBox.Show("Podaj nazwę programu");
                    }
                    else
                    {
                        //ustawiam flagi
                        string deaktywacja = "0";

                        //flaga tolerowania rabatu
                        string noRabat = "0";

                        if (chRabat.Checked == true)
                        {
                            noRabat = "1";

                        }

                        // The stored flag is the inverse of the checkbox: "Aktywna" checked gives
                        // nex_gr_del 0, and unchecked gives 1.
                        if (chAktywna.Checked == false)
                        {
                            deaktywacja = "1";
                        }



                        // Both flags are concatenated as literals, but each can only be "0" or
                        // "1". The user-entered values go through parameters.
                        string query = "insert into nex_loj_grupy " +
                            "([nex_gr_nazwa],[nex_gr_granica],[nex_gr_pkt],[nex_gr_del],[nex_gr_rabat]) VALUES ("
                                                + "@nazwa,"
                                                 + "@granica," 
                                                 + "@pkt," 
                                                 + deaktywacja + "," +noRabat+")";

                        SqlCommand comm = new SqlCommand(query, conn);
                        comm.Parameters.AddWithValue("@nazwa", textNazwa.Text.ToString().Trim());
                        comm.Parameters.AddWithValue("@granica", nrGranica.Value);
                        comm.Parameters.AddWithValue("@pkt", nrPunkty.Value);
                        // A timeout of 0 makes the command wait without limit.
                        comm.CommandTimeout = 0;
                        comm.ExecuteNonQuery();
                        // The form closes only after a successful insert. After an error or a
                        // rejected name it stays open for correction.
                        this.Close();

                    }
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }
            finally
            {
                // This runs on every path, including after this.Close(), so the connection is
                // released even when the form has already closed.
                conn.Close();
            }
    }

    /// <summary>
    /// No duplicate or existence check is made here. If no row has this name, the update changes
    /// nothing and the form still closes.
    /// </summary>
    private void btPopraw_Click(object sender, System.EventArgs e)
    {

        SqlConnection conn = new SqlConnection(polacz);

        try
        {
            conn.Open();



            if (textNazwa.Text.ToString().Trim() == "")
            {
                MessageBox.Show("Podaj nazwę programu");
            }
            else
            {

                //ustawiam flagi
                string deaktywacja = "0";

                //flaga tolerowania rabatu
                string noRabat = "0";

                //wlaczam rabat
                if (chRabat.Checked == true)
                {
                    noRabat = "1";

                }


                if (chAktywna.Checked == false)
                {
                    deaktywacja = "1";
                }



                // The same @nazwa both sets and selects the name, so this statement can change the
                // limit, points and flags but never the name itself.
                string query = "update nex_loj_grupy " +
                    " set [nex_gr_nazwa]=@nazwa" +
                    ",[nex_gr_granica]=@granica" +
                    ",[nex_gr_pkt]=@pkt" +
                     ",[nex_gr_del]=" + deaktywacja +
                     ",[nex_gr_rabat]=" + noRabat  +

                    " where [nex_gr_nazwa]=@nazwa" 

                                                + " ";
               
                SqlCommand comm = new SqlCommand(query, conn);
                // Unlike btZapisz_Click, the name is not trimmed here, so leading spaces in the
                // box must match the stored name.
                comm.Parameters.AddWithValue("@nazwa", textNazwa.Text.ToString());
                comm.Parameters.AddWithValue("@granica", nrGranica.Value);
                comm.Parameters.AddWithValue("@pkt", nrPunkty.Value);
                comm.CommandTimeout = 0;
                comm.ExecuteNonQuery();
                this.Close();
            }
        }
        catch (Exception ex)
        {

            MessageBox.Show(ex.Message);
        }
        finally
        {
            conn.Close();
        }

    }
}
}
