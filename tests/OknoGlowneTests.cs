/*
 * Tests of the main window Form1, run through the Okna script runner. Each test opens Form1
 * modally, answers each window in order, and then checks the database tables directly. The tests
 * cover adding and editing loyalty programmes, adding and editing rewards, and opening the list of
 * enrolled customers.
 */
using System.Windows.Forms;
using Xunit;
using static program.Tests.Okna;

namespace program.Tests
{
    /// <summary>The main window: loyalty programmes, rewards, and the way to the enrolled customers.</summary>
    public class OknoGlowneTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so Baza.OdNowa runs before each one.
        /// </summary>
        public OknoGlowneTests()
        {
            Baza.OdNowa();
        }

        [Fact]
        public void Program_dodany_i_poprawiony()
        {
            Kolejno(() => new Form1().ShowDialog(),
                Okno<Form1>(f => Klik(f.liDodaj)),
                Okno<dodaj>(d => { d.polacz = Baza.Brak; d.btZapisz.PerformClick(); }),
                Komunikat("provider"),
                Okno<dodaj>(d =>
                {
                    // In add mode the edit button is hidden. The edit dialog checked later shows
                    // the reverse: the name is read-only and the save button is hidden.
                    Assert.False(d.btPopraw.Visible);
                    d.polacz = Baza.Polacz;
                    d.textNazwa.Text = "Złoty";
                    d.nrGranica.Value = 100;
                    d.nrPunkty.Value = 2;
                    d.chRabat.Checked = false;
                    d.btZapisz.PerformClick();
                }),
                Okno<Form1>(f =>
                {
                    // A single row shows that the failed first save wrote nothing.
                    Assert.Equal(1, f.dataGridView1.Rows.Count);
                    Wiersz(f.dataGridView1, "Nazwa", "Złoty");
                    Klik(f.liPopraw);
                }),
                Okno<dodaj>(d =>
                {
                    Assert.True(d.textNazwa.ReadOnly);
                    Assert.False(d.btZapisz.Visible);
                    Assert.Equal(100, d.nrGranica.Value);
                    Assert.Equal(2, d.nrPunkty.Value);
                    Assert.False(d.chRabat.Checked);
                    Assert.True(d.chAktywna.Checked);
                    d.nrPunkty.Value = 3;
                    d.chAktywna.Checked = false;
                    // A second failure, this time on the edit path, checks the same retry
                    // behaviour for btPopraw.
                    d.polacz = Baza.Brak;
                    d.btPopraw.PerformClick();
                }),
                Komunikat("provider"),
                Okno<dodaj>(d => { d.polacz = Baza.Polacz; d.btPopraw.PerformClick(); }),
                Okno<Form1>(f =>
                {
                    Assert.Equal("3,0000", f.dataGridView1.Rows[0].Cells["Punkty"].FormattedValue);
                    // Unchecking chAktywna shows as 0 in the grid's Aktywna column.
                    Assert.Equal(0, f.dataGridView1.Rows[0].Cells["Aktywna"].Value);
                    f.Close();
                }));
            var programy = Baza.Tabela("select nex_gr_nazwa, nex_gr_granica, nex_gr_pkt, nex_gr_del, nex_gr_rabat from nex_loj_grupy");
            // Read straight from the table: name, limit 100, points 3, and 0 in nex_gr_rabat from
            // the unchecked chRabat. The unchecked chAktywna is stored as 1 in nex_gr_del.
            Assert.Equal(new object[] { "Złoty", 100.0000m, 3.0000m, 1, 0 }, programy.Rows[0].ItemArray);
        }

        [Fact]
        public void Program_o_zajetej_lub_pustej_nazwie_odrzucony()
        {
            Baza.Program("Złoty", 100, 1, 0, 1);
            Kolejno(() => new Form1().ShowDialog(),
                Okno<Form1>(f => Klik(f.liDodaj)),
                Okno<dodaj>(d => { d.textNazwa.Text = " Złoty "; d.btZapisz.PerformClick(); }),
                Komunikat("Istnieje program o takiej nazwie"),
                Okno<dodaj>(d => { d.textNazwa.Text = "  "; d.btZapisz.PerformClick(); }),
                Komunikat("Podaj nazwę programu"),
                Okno<dodaj>(d => d.Close()),
                Okno<Form1>(f => f.Close()));
            // Both rejected attempts wrote nothing, so only the seeded programme remains.
            Assert.Equal(1, Baza.Tabela("select * from nex_loj_grupy").Rows.Count);
        }

        [Fact]
        public void Nagroda_dodana_odrzucona_i_poprawiona()
        {
            Kolejno(() => new Form1().ShowDialog(),
                Okno<Form1>(f => f.btNagrody.PerformClick()),
                Okno<nagrody>(n => Klik(n.liDodaj)),
                Okno<nagrodyDodaj>(d => { d.polacz = Baza.Brak; d.btZapisz.PerformClick(); }),
                Komunikat("provider"),
                Okno<nagrodyDodaj>(d =>
                {
                    d.polacz = Baza.Polacz;
                    d.textSymbol.Text = "KUBEK";
                    d.textNazwa.Text = "Kubek";
                    d.textOpis.Text = "Kubek z logo";
                    d.nrGranica.Value = 150;
                    d.btZapisz.PerformClick();
                }),
                Okno<nagrody>(n => Klik(n.liDodaj)),
                Okno<nagrodyDodaj>(d => { d.textSymbol.Text = "KUBEK"; d.btZapisz.PerformClick(); }),
                Komunikat("Istnieje lub istniała nagroda o tym Symbolu"),
                Okno<nagrodyDodaj>(d => d.Close()),
                Okno<nagrody>(n =>
                {
                    // The rejected duplicate symbol added no row.
                    Assert.Equal(1, n.dataGridView1.Rows.Count);
                    Wiersz(n.dataGridView1, "Symbol", "KUBEK");
                    Klik(n.liPopraw);
                }),
                Okno<nagrodyDodaj>(d =>
                {
                    Assert.True(d.textSymbol.ReadOnly);
                    Assert.False(d.btZapisz.Visible);
                    Assert.Equal("Kubek z logo", d.textOpis.Text);
                    Assert.Equal(150, d.nrGranica.Value);
                    d.nrGranica.Value = 200;
                    d.chAktywna.Checked = false;
                    // As with programmes, a failed save on the edit path leaves the window open
                    // for a retry with the working connection.
                    d.polacz = Baza.Brak;
                    d.btPopraw.PerformClick();
                }),
                Komunikat("provider"),
                Okno<nagrodyDodaj>(d => { d.polacz = Baza.Polacz; d.btPopraw.PerformClick(); }),
                Okno<nagrody>(n =>
                {
                    Assert.Equal(0, n.dataGridView1.Rows[0].Cells["Aktywna"].Value);
                    n.Close();
                }),
                Okno<Form1>(f => f.Close()));
            var nagroda = Baza.Tabela("select nex_nag_nazwa, nex_nag_pkt, nex_nag_del, nex_nag_aktywna from nex_loj_nagrody where nex_nag_symbol = 'KUBEK'");
            // For rewards, the unchecked chAktywna gives 0 in nex_nag_aktywna and nex_nag_del
            // stays 0. Programmes instead record deactivation in their del column.
            Assert.Equal(new object[] { "Kubek", 200.0000m, 0, 0 }, nagroda.Rows[0].ItemArray);
        }

        [Fact]
        public void Klienci_otwiera_liste_zapisanych()
        {
            Baza.Zapisz("ADAMSKI", 1, "20260101");
            Kolejno(() => new Form1().ShowDialog(),
                Okno<Form1>(f => f.btKlienci.PerformClick()),
                Okno<Dostawca>(d =>
                {
                    // btKlienci opens the shared Dostawca list form, which is identified here by
                    // its caption. The single row is the customer enrolled above.
                    Assert.Equal("Klienci programu lojalnościowego", d.Text);
                    Assert.Equal(1, d.dataGridView1.Rows.Count);
                    Assert.Equal("Kowalczyk Anna", d.dataGridView1.Rows[0].Cells["Opiekun"].Value);
                    d.Close();
                }),
                Okno<Form1>(f => f.Close()));
        }
    }
}
