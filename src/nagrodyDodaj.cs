/*
 * Adds or edits one reward row in nex_loj_nagrody through the connection string held in polacz.
 * The Zapisz handler checks that the trimmed symbol is unused and non-empty, then inserts the row.
 * The Popraw handler updates the name, description, points and active flag of the row whose symbol
 * matches. Each handler opens its own connection, shows any exception in a message box, and closes
 * the connection in finally.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Windows.Forms;


namespace program
{
    public partial class nagrodyDodaj : Form
    {
        public nagrodyDodaj()
        {
            InitializeComponent();
        }

        public string typ = "";
        public string ok = "nie";
        /// <summary>
        /// Connection string used by both handlers; it must be set before either button is clicked,
        /// or Open throws and the error only appears in a message box.
        /// </summary>
        public string polacz;


        private void nagrodyDodaj_Load(object sender, EventArgs e)
        {
        }


        private void btZapisz_Click(object sender, EventArgs e)
        {
            SqlConnection sqlConnCF = new SqlConnection(polacz);
          
            try
            {
                sqlConnCF.Open();
                // The duplicate lookup runs before the empty-symbol check, so an empty symbol
                // still queries the table. A match on any row blocks the insert, whatever its
                // nex_nag_del value, which is why the message speaks of a reward that exists or
                // existed.
                SqlDataAdapter da = new SqlDataAdapter("Select nex_nag_symbol from nex_loj_nagrody" + "  where nex_nag_symbol = @symbol  ", sqlConnCF);
                da.SelectCommand.Parameters.AddWithValue("@symbol", textSymbol.Text.ToString().Trim());
                DataTable dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    MessageBox.Show("Istnieje lub istniała nagroda o tym Symbolu");
                }
                else
                {

                    if (textSymbol.Text.ToString().Trim() == "")
                    {
                        MessageBox.Show("Podaj Symbol Nagrody");
                    }
                    else
                    {
                        // New rows start with nex_nag_del = 0, and nex_nag_aktywna follows the checkbox.
                        SqlCommand cmd = new SqlCommand("INSERT INTO nex_loj_nagrody" + " ([nex_nag_symbol],[nex_nag_nazwa]" + " ,[nex_nag_opis],[nex_nag_pkt],nex_nag_del,nex_nag_aktywna)" + " VALUES(@symbol,@nazwa,@opis,@pkt,0,@aktywna)", sqlConnCF);
                        cmd.Parameters.AddWithValue("@symbol", textSymbol.Text.ToString().Trim());
                        cmd.Parameters.AddWithValue("@nazwa", textNazwa.Text.ToString().Trim());
                        cmd.Parameters.AddWithValue("@opis", textOpis.Text.ToString().Trim());
                        cmd.Parameters.AddWithValue("@aktywna", chAktywna.Checked ? 1 : 0);
                        // The decimal points value is limited to 1..999999 by the designer
                        // settings of nrGranica.
                        cmd.Parameters.AddWithValue("@pkt", nrGranica.Value);
                        // A timeout of 0 lets the command wait without limit.
                        cmd.CommandTimeout = 0;
                        cmd.ExecuteNonQuery();
                        // The form closes only after the insert succeeds; if it throws, the form
                        // stays open with the entered data.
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
                sqlConnCF.Close();
            }
        }


        private void btPopraw_Click(object sender, EventArgs e)
        {
            SqlConnection sqlConnCF = new SqlConnection(polacz);
            try
            {
                sqlConnCF.Open();

                // Only the name is checked here, not the symbol. If no row matches the symbol, the
                // update changes nothing and the form still closes.
                if (textNazwa.Text.ToString().Trim() == "")
                {
                    MessageBox.Show("Podaj nazwę programu");
                }
                else
                {
                    string aktywny = "1";
                    // Only the literal 1 or 0 is concatenated into the SQL text, never user input.
                    if (chAktywna.Checked == false) { aktywny = "0"; }
                    SqlCommand cmd = new SqlCommand("UPDATE [nex_loj_nagrody] " + "  SET [nex_nag_nazwa] = @nazwa" + ",[nex_nag_opis] = @opis" + ",[nex_nag_pkt] = @pkt" + ",[nex_nag_aktywna] = " + aktywny + " WHERE nex_nag_symbol=@symbol ", sqlConnCF);
                    cmd.Parameters.AddWithValue("@nazwa", textNazwa.Text.ToString().Trim());
                    cmd.Parameters.AddWithValue("@opis", textOpis.Text.ToString().Trim());
                    cmd.Parameters.AddWithValue("@pkt", nrGranica.Value);
                    cmd.Parameters.AddWithValue("@symbol", textSymbol.Text.ToString().Trim());
                    cmd.CommandTimeout = 0;
                    cmd.ExecuteNonQuery();
                    this.Close();

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                sqlConnCF.Close();
            }
        }
    }
}
