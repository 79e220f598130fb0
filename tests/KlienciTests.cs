/*
 * Drives the customers' window end to end with the shared sample data. Each test seeds rows
 * through Baza, opens the window and passes Kolejno the opening action followed by one step for
 * each expected window or message box, in order. Afterwards it checks the grids and labels, or the
 * database directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;
using static program.Tests.Okna;

namespace program.Tests
{
    /// <summary>The customers' window (Dostawca): finding, enrolling, removing, points, terms.</summary>
    public class KlienciTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so this reset runs before each one.
        /// </summary>
        public KlienciTests()
        {
            Baza.OdNowa();
        }

        static Dostawca Lista()
        {
            // The window opened with this typ lists the enrolled customers. Its liDodaj button
            // opens a second Dostawca listing customers who are not yet enrolled.
            return new Dostawca { polacz = Baza.Polacz, typ = "kontrahent_nasz", Text = "Klienci programu lojalnościowego" };
        }

        static string Wydruk()
        {
            return File.ReadAllText(Path.GetTempPath() + "umowa.html", Encoding.GetEncoding("Windows-1250"));
        }

        [Fact]
        public void Wyszukanie_niezapisanych_po_fragmencie_nazwy()
        {
            // NOWAK is enrolled before the window opens, so the later search for "NOWAK" has to
            // come back empty. That shows enrolled customers are left out of the add list.
            Baza.Zapisz("NOWAK", 5, "20260101");
            Kolejno(() => Lista().ShowDialog(),
                Okno<Dostawca>(l => Klik(l.liDodaj)),
                Okno<Dostawca>(d =>
                {
                    Assert.Equal(4, d.dataGridView1.Rows.Count);
                    // "CIEŚL" is matched against the name "Ewa Cieślak", even though the symbol is
                    // CIESLAK. The search therefore looks at the name and ignores letter case.
                    Kontrolka<TextBox>(d, "textBox1").Text = "CIEŚL";
                    Klik(d, "button1");
                    Assert.Equal(new[] { "Symbol", "Nazwa Pełna", "NIP", "Telefon", "Polecający", "Dodano do Subiekta" },
                        d.dataGridView1.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name));
                    Assert.Equal("CIESLAK", d.dataGridView1.Rows.Cast<DataGridViewRow>().Single().Cells["Symbol"].Value);
                    // The full-name column packs name, address and phone into one cell, separated
                    // by CRLF.
                    Assert.Equal("Ewa Cieślak\r\nKraków, Łokietka 20/7\r\n602 300 400", d.dataGridView1.Rows[0].Cells["Nazwa Pełna"].Value);
                    Kontrolka<TextBox>(d, "textBox1").Text = "NOWAK";
                    Klik(d, "button1");
                    Assert.Equal(0, d.dataGridView1.Rows.Count);
                    d.Close();
                }),
                Okno<Dostawca>(l => l.Close()));
        }

        [Fact]
        public void Zapisany_dzisiaj_liczy_od_dzisiaj()
        {
            // The limit is 100 and the points value is 1. The document below is dated today for
            // 250, so floor(250 / 100) × 1 gives the "2,00" shown, not 2.5.
            Baza.Program("Stały", 100, 1, 0, 1);
            Baza.Wykonaj("insert into dok__Dokument values (10, 'PA 10/2026', 1, @p0, 250, 0)", DateTime.Now);
            // This entry is dated yesterday, before today's enrolment, so it is not counted and
            // lbPunktyDodane stays "0,00".
            Baza.Pozycja("ADAMSKI", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), 40, 0, "wczoraj");
            Kolejno(() => Lista().ShowDialog(),
                Okno<Dostawca>(l => Klik(l.liDodaj)),
                Okno<Dostawca>(d =>
                {
                    Wiersz(d.dataGridView1, "Symbol", "ADAMSKI");
                    Klik(d.liDodaj);
                }),
                Okno<Dostawca>(l =>
                {
                    Wiersz(l.dataGridView1, "Symbol", "ADAMSKI");
                    l.button3.PerformClick();
                }),
                Okno<szczegKH>(s =>
                {
                    Assert.Equal(DateTime.Today, s.dateTimePicker1.Value.Date);
                    Assert.Equal("250,00", s.lbObrot.Text);
                    Assert.Equal("2,00", s.lbPunkty.Text);
                    Assert.Equal("0,00", s.lbPunktyDodane.Text);
                    s.Close();
                }),
                Okno<Dostawca>(l => l.Close()));
            // Enrolling through the window stores today's date as yyyyMMdd text, the same form
            // Baza.Zapisz uses.
            Assert.Equal(DateTime.Today.ToString("yyyyMMdd"), Baza.Tabela("select loj_kh_data from nex_loj_KH where loj_kh_id = 1").Rows[0][0]);
        }

        [Fact]
        public void Dodanie_wszystkich_z_wyszukania()
        {
            Kolejno(() => Lista().ShowDialog(),
                Okno<Dostawca>(l => Klik(l.liDodaj)),
                Okno<Dostawca>(d =>
                {
                    Kontrolka<TextBox>(d, "textBox1").Text = "ek";
                    Klik(d, "button1");
                    // The bulk button offers to enrol every row of the current search. After
                    // confirmation, BOREK and DUDEK are enrolled in grid order, which is why their
                    // ids ascend in that order.
                    Klik(d.liDodajZbiorczo);
                }),
                Komunikat("Dodać wszystkich do programu lojalnościowego?", DialogResult.Yes),
                Okno<Dostawca>(l =>
                {
                    Assert.Equal(new[] { "BOREK", "DUDEK" }, l.dataGridView1.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Symbol"].Value));
                    l.Close();
                }));
            string dzis = DateTime.Today.ToString("yyyyMMdd");
            Assert.Equal(new[] { "BOREK " + dzis, "DUDEK " + dzis },
                Baza.Tabela("select loj_kh_symbol, loj_kh_data from nex_loj_KH order by loj_kh_id").Rows.Cast<System.Data.DataRow>().Select(r => r[0] + " " + r[1]));
        }

        [Fact]
        public void Zapisanie_drugi_raz_odrzucone()
        {
            // The window is shown modelessly, not through ShowDialog. That lets BOREK be enrolled
            // behind its back after the grid is filled, so the click tries to enrol him a second
            // time.
            var d = new Dostawca { polacz = Baza.Polacz, typ = "dodajKlienta" };
            Kolejno(() =>
                {
                    d.Show();
                    Baza.Zapisz("BOREK", 2, "20260101");
                    Wiersz(d.dataGridView1, "Symbol", "BOREK");
                    Klik(d.liDodaj);
                },
                Komunikat("Nie dodano kontrahenta, błąd w Symbolu"));
            // The close also goes through Kolejno, so anything the window raises on closing is
            // handled there. Afterwards ok records that the enrolment failed.
            Kolejno(() => d.Close());
            Assert.Equal("nie", d.ok);
        }

        [Fact]
        public void Usuniecie_klienta_z_programu()
        {
            Baza.Zapisz("ADAMSKI", 1, "20260101");
            Baza.Zapisz("BOREK", 2, "20260101");
            Kolejno(() => Lista().ShowDialog(),
                Okno<Dostawca>(l => { Wiersz(l.dataGridView1, "Symbol", "BOREK"); Klik(l.liUsun); }),
                Komunikat("Usunąć kontrahenta z programu lojalnościowego?", DialogResult.Yes),
                Okno<Dostawca>(l =>
                {
                    // The grid is reloaded after the removal, leaving only ADAMSKI.
                    Assert.Equal("ADAMSKI", l.dataGridView1.Rows.Cast<DataGridViewRow>().Single().Cells["Symbol"].Value);
                    l.Close();
                }));
            Assert.Equal(1, Baza.Tabela("select * from nex_loj_KH").Rows.Count);
        }

        [Fact]
        public void Usuniecie_polecajacego_i_poleconego_odrzucone()
        {
            Baza.Zapisz("ADAMSKI", 1, "20260101");
            Baza.Zapisz("CIESLAK", 3, "20260101");
            // kh_Pole1 carries the referrer's symbol. ADAMSKI becomes CIESLAK's referrer, so the
            // referrer cannot be removed while referring someone, nor can the referred customer
            // while assigned. Both rows therefore remain.
            Baza.Wykonaj("update kh__Kontrahent set kh_Pole1 = 'ADAMSKI' where kh_Symbol = 'CIESLAK'");
            Kolejno(() => Lista().ShowDialog(),
                Okno<Dostawca>(l => { Wiersz(l.dataGridView1, "Symbol", "ADAMSKI"); Klik(l.liUsun); }),
                Komunikat("Usunąć kontrahenta", DialogResult.Yes),
                Komunikat("Nie można usunąc Klienta do którego są przypisani Klienci"),
                Okno<Dostawca>(l => { Wiersz(l.dataGridView1, "Symbol", "CIESLAK"); Klik(l.liUsun); }),
                Komunikat("Usunąć kontrahenta", DialogResult.Yes),
                Komunikat("Nie można usunąc klienta przypisanego do: ADAMSKI"),
                Okno<Dostawca>(l => l.Close()));
            Assert.Equal(2, Baza.Tabela("select * from nex_loj_KH").Rows.Count);
        }

        [Fact]
        public void Aktualizacja_punktow_zapisuje_saldo_w_karcie()
        {
            Baza.Zapisz("ADAMSKI", 1, "20260101");
            // Two programmes are seeded; the comment further down accounts for the 12 points.
            Baza.Program("Stały", 100, 1, 0, 0);
            Baza.Program("Dawny", 10, 5, 1, 1);
            Baza.Pozycja("ADAMSKI", "2026-02-01", 2000, 0, "premia");
            Baza.Pozycja("ADAMSKI", "2026-02-15", 0, -30.5m, "nagroda");
            // Dated before the 2026-01-01 enrolment, so it is ignored. The balance is 12 + 2000 −
            // 30.5 = 1981.50, written as "1,981.50".
            Baza.Pozycja("ADAMSKI", "2025-12-31", 40, 0, "przed zapisaniem");
            Kolejno(() => Lista().ShowDialog(),
                Okno<Dostawca>(l => l.btNaniesPunky.PerformClick()),
                Komunikat("Aktualizacja punktów w katrotece kontarhenta"),
                Komunikat("Wykonano:1 zmian"),
                Okno<Dostawca>(l => l.Close()));
            // 1230 without discount gives 12 points (the discounted 500 and the 2025 document do not count)
            string komunikat = (string)Baza.Tabela("select kh_Komunikat from kh__Kontrahent where kh_Symbol = 'ADAMSKI'").Rows[0][0];
            Assert.Matches(@"^Suma punktów naliczonych do \d{4}-\d\d-\d\d \d\d:\d\d = 1,981\.50pkt$", komunikat);
            Assert.Equal("", Baza.Tabela("select kh_Komunikat from kh__Kontrahent where kh_Symbol = 'BOREK'").Rows[0][0]);
        }

        [Fact]
        public void Regulamin_edycja_zapis_i_anulowanie()
        {
            // nex_loj_wydruki is not reset by Baza.OdNowa, so the saved text is read first and
            // written back in finally, even if an assertion fails.
            const string sql = "select wyd_tresc from nex_loj_wydruki where wyd_rodzaj = 'umowa 01'";
            string zapisany = (string)Baza.Tabela(sql).Rows[0][0];
            try
            {
                Kolejno(() => Lista().ShowDialog(),
                    Okno<Dostawca>(l =>
                    {
                        var tresc = Kontrolka<RichTextBox>(l, "richTextZawartosc");
                        Klik(l.liRegulaminEdycja);
                        Assert.True(tresc.Visible);
                        Assert.Equal(zapisany, tresc.Text);
                        tresc.Text = "Nowy regulamin: {klient}";
                        Klik(l.liRegulaminZapisz);
                        Assert.False(tresc.Visible);
                        Klik(l.liRegulaminEdycja);
                        tresc.Text = "zmiana porzucona";
                        // Pointing at the closed port makes the second save fail with "Błąd
                        // zapisu" after the 2-second connect timeout.
                        l.polacz = Baza.Brak;
                        Klik(l.liRegulaminZapisz);
                    }),
                    Komunikat("Błąd zapisu"),
                    Okno<Dostawca>(l =>
                    {
                        l.polacz = Baza.Polacz;
                        // Cancel brings back the last text saved, not the abandoned edit. The
                        // database keeps it too, as the assertion after Kolejno checks.
                        Klik(l.liRegulaminAnuluj);
                        Assert.Equal("Nowy regulamin: {klient}", Kontrolka<RichTextBox>(l, "richTextZawartosc").Text);
                        l.Close();
                    }));
                Assert.Equal("Nowy regulamin: {klient}", Baza.Tabela(sql).Rows[0][0]);
            }
            finally
            {
                Baza.Wykonaj("update nex_loj_wydruki set wyd_tresc = @p0 where wyd_rodzaj = 'umowa 01'", zapisany);
            }
        }

        [Fact]
        public void Regulamin_drukowany_z_nazwa_klienta()
        {
            Baza.Zapisz("ADAMSKI", 1, "20260101");
            Kolejno(() => Lista().ShowDialog(),
                Okno<Dostawca>(l => { Wiersz(l.dataGridView1, "Symbol", "ADAMSKI"); l.btDrukuj.PerformClick(); }),
                Okno<drukuj>(d =>
                {
                    // The contract file holds the customer's name, address and phone joined by
                    // <br>. It also declares windows-1250, the same encoding Wydruk reads it with.
                    Assert.Contains("Uczestnik: Jan Adamski<br>Kraków, Długa 5<br>601 100 200<br>", Wydruk());
                    Assert.Contains("charset=windows-1250", Wydruk());
                    // The test expects printing from this window to end in "Błąd drukowania", with
                    // the print window still open afterwards.
                    Klik(d, "btDrukuj");
                }),
                Komunikat("Błąd drukowania"),
                Okno<drukuj>(d => d.Close()),
                Okno<Dostawca>(l => l.Close()));
        }
    }
}
