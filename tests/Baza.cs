/*
 * Lets the tests reset, read and seed the test database through System.Data.SqlClient, the same
 * client the program uses. Every helper opens its own connection and runs one batch, with values
 * bound as @p0, @p1… in argument order.
 */
using System.Data;
using System.Data.SqlClient;

namespace program.Tests
{
    /// <summary>The stand-in's database, through the same client as the program.</summary>
    public static class Baza
    {
        public const string Polacz = "Data Source=localhost,1433;Initial Catalog=erp;User ID=sa;Password=";

        /// <summary>A server that does not answer: nothing listens on port 1.</summary>
        public const string Brak = "Data Source=localhost,1;Initial Catalog=erp;User ID=sa;Password=;Connect Timeout=2";

        /// <summary>Every test starts from the sample data: no programmes, rewards, enrolments or entries.</summary>
        public static void OdNowa()
        {
            // Documents with dok_Id up to 5 survive, so only those added by tests are removed. The
            // customer card fields are blanked because tests write a referrer into kh_Pole1 and a
            // points balance into kh_Komunikat.
            Wykonaj("delete from nex_loj_grupy; delete from nex_loj_nagrody; delete from nex_loj_KH; delete from nex_loj_pozycje; delete from dok__Dokument where dok_Id > 5; update kh__Kontrahent set kh_Pole1 = '', kh_Komunikat = ''");
        }

        public static void Wykonaj(string sql, params object[] wartosci)
        {
            Tabela(sql, wartosci);
        }

        public static DataTable Tabela(string sql, params object[] wartosci)
        {
            using (var conn = new SqlConnection(Polacz))
            using (var adapter = new SqlDataAdapter(sql, conn))
            {
                // The SQL must name its values @p0, @p1… matching the argument positions. An extra
                // argument that the SQL never uses is simply ignored.
                for (int i = 0; i < wartosci.Length; i++) adapter.SelectCommand.Parameters.AddWithValue("@p" + i, wartosci[i]);
                var t = new DataTable();
                // Inserts, deletes and updates also run through Fill. They return no rows, so the
                // table comes back empty and Wykonaj discards it.
                adapter.Fill(t);
                return t;
            }
        }

        public static void Zapisz(string symbol, int id, string data)
        {
            // The referrer is left as an empty string, and the date is passed as text such as
            // "20260101".
            Wykonaj("insert into nex_loj_KH (loj_kh_id, loj_kh_symbol, loj_kh_polecajacy, loj_kh_data) values (@p0, @p1, '', @p2)", id, symbol, data);
        }

        public static void Program(string nazwa, decimal granica, decimal pkt, int del, int rabat)
        {
            Wykonaj("insert into nex_loj_grupy (nex_gr_nazwa, nex_gr_granica, nex_gr_pkt, nex_gr_del, nex_gr_rabat) values (@p0, @p1, @p2, @p3, @p4)", nazwa, granica, pkt, del, rabat);
        }

        public static void Pozycja(string symbol, string termin, decimal plus, decimal minus, string opis)
        {
            Wykonaj("insert into nex_loj_pozycje (nex_ob_KHsymbol, nex_ob_Termin, nex_ob_PunktyPlus, nex_ob_PunktyMinus, nex_ob_Opis) values (@p0, @p1, @p2, @p3, @p4)", symbol, termin, plus, minus, opis);
        }
    }
}
