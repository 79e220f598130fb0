/*
 * Tests of the customer details window szczegKH. Every test reaches it through Szczegoly, which
 * opens the Dostawca list, selects the customer, presses button3, and closes the list after the
 * given steps. The constructor lays down data used by every test: two enrolled customers, one
 * referred by the other; purchases; three programmes; three point positions; and three rewards.
 * The tests then check the computed labels and grids, how spending is validated, the printed
 * handover page, and the editing of referrals, with the database as the final check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;
using static program.Tests.Okna;

namespace program.Tests
{
    /// <summary>
    /// A customer's details (szczegKH) opened from the enrolled list: points under the loyalty
    /// programmes, points added and spent, the reward handover print, referred customers.
    /// ADAMSKI, enrolled on 2026-01-01, bought 1230 and 500 with a discount this year and 300 in
    /// 2025; CIESLAK, whom he referred, bought 350.
    /// </summary>
    public class SzczegolyTests
    {
        public SzczegolyTests()
        {
            Baza.OdNowa();
            Baza.Zapisz("ADAMSKI", 1, "20260101");
            Baza.Zapisz("CIESLAK", 3, "20260101");
            // kh_Pole1 holding the other customer's symbol is the referral link, and the referred
            // customer's purchases then count in the referrer's turnover.
            Baza.Wykonaj("update kh__Kontrahent set kh_Pole1 = 'ADAMSKI' where kh_Symbol = 'CIESLAK'");
            // A receipt of 300 dated before the enrolment date. The turnover of 2080 shows it is
            // not counted.
            Baza.Wykonaj("insert into dok__Dokument values (11, 'PA 90/2025', 1, '2025-12-01', 300, 0)");
            Baza.Program("Stały", 100, 1, 0, 1);
            Baza.Program("Premium", 500, 10, 0, 0);
            // This programme has a 1 in its fourth argument and does not appear among the
            // customer's programmes, which has two rows.
            Baza.Program("Dawny", 10, 5, 1, 1);
            Baza.Pozycja("ADAMSKI", "2026-02-01", 100, 0, "premia");
            Baza.Pozycja("ADAMSKI", "2026-02-15", 0, -30, "Kubek\r\nKubek z logo");
            // A position dated the day before enrolment. It counts neither in the totals nor in
            // the positions grid, which has two rows.
            Baza.Pozycja("ADAMSKI", "2025-12-31", 40, 0, "przed zapisaniem");
            // Three rewards are seeded, but only one of them is offered when spending points.
            Baza.Wykonaj("insert into nex_loj_nagrody values ('KUBEK', 'Kubek', 'Kubek z logo', 40, 0, 1), ('PARASOL', 'Parasol', '', 60, 0, 0), ('DAWNA', 'Dawna', '', 10, 1, 1)");
        }

        static void Szczegoly(string symbol, params Krok[] kroki)
        {
            // The first step selects the customer's row and presses button3, which opens szczegKH
            // for that customer.
            var wszystkie = new List<Krok> { Okno<Dostawca>(l => { Wiersz(l.dataGridView1, "Symbol", symbol); l.button3.PerformClick(); }) };
            wszystkie.AddRange(kroki);
            wszystkie.Add(Okno<Dostawca>(l => l.Close()));
            // Dostawca is opened with the test connection and typ "kontrahent_nasz".
            Kolejno(() => new Dostawca { polacz = Baza.Polacz, typ = "kontrahent_nasz" }.ShowDialog(), wszystkie.ToArray());
        }

        static string Wydruk()
        {
            // The handover print is written to umowa.html in the temp folder and is read here with
            // the Windows-1250 code page.
            return File.ReadAllText(Path.GetTempPath() + "umowa.html", Encoding.GetEncoding("Windows-1250"));
        }

        [Fact]
        public void Punkty_wedlug_programow_od_daty_pozyskania()
        {
            Szczegoly("ADAMSKI", Okno<szczegKH>(s =>
            {
                // The date picker shows the enrolment date, from which purchases and positions are
                // counted.
                Assert.Equal(new DateTime(2026, 1, 1), s.dateTimePicker1.Value.Date);
                // Stały: 2080 / 100 = 20 points; Premium leaves out the discounted 500: 1580 / 500 = 3 x 10
                Assert.Equal("2080,00", s.lbObrot.Text);
                // The programmes give 20 + 30 = 50 points.
                Assert.Equal("50,00", s.lbPunkty.Text);
                Assert.Equal("100,00", s.lbPunktyDodane.Text);
                Assert.Equal("-30,00", s.lbPunktyWydane.Text);
                // Available points are 50 earned + 100 added − 30 spent = 120.
                Assert.Equal("120,00", s.lbPunktyDostepne.Text);
                Assert.Equal(2, s.dataGridView2.Rows.Count);
                Assert.Equal("Premium", s.dataGridView2.Rows[0].Cells["Program"].Value);
                Assert.Equal(1580.0000m, s.dataGridView2.Rows[0].Cells["obrót brutto"].Value);
                Assert.Equal(30.0000m, s.dataGridView2.Rows[0].Cells["PKT naliczone"].Value);
                Assert.Equal(20.0000m, s.dataGridView2.Rows[1].Cells["PKT naliczone"].Value);
                Assert.Equal(2, s.dataGridView4.Rows.Count);
                Assert.Equal("CIESLAK", s.dataGridView1.Rows[0].Cells["Symbol"].Value);
                s.Close();
            }));
        }

        [Fact]
        public void Dodanie_punktow()
        {
            Szczegoly("ADAMSKI",
                Okno<szczegKH>(s => Klik(s, "piDodaj")),
                Okno<punkty>(p =>
                {
                    // In add mode the spend amount and the reward picker are disabled, and
                    // numericUpDown3 shows the 120 available points.
                    Assert.False(p.numericUpDown2.Enabled);
                    Assert.False(p.piNagrody.Enabled);
                    Assert.Equal(120, p.numericUpDown3.Value);
                    p.numericUpDown1.Value = 25;
                    p.textOpis.Text = "Polecenie";
                    p.button1.PerformClick();
                }),
                Okno<szczegKH>(s =>
                {
                    // Added points become 100 + 25 = 125, and available points become 120 + 25 =
                    // 145.
                    Assert.Equal("125,00", s.lbPunktyDodane.Text);
                    Assert.Equal("145,00", s.lbPunktyDostepne.Text);
                    s.Close();
                }));
            var pozycja = Baza.Tabela("select nex_ob_PunktyPlus, nex_ob_PunktyMinus, nex_ob_Termin from nex_loj_pozycje where nex_ob_Opis = 'Polecenie'").Rows[0];
            Assert.Equal(25m, pozycja[0]);
            Assert.Equal(0m, pozycja[1]);
            // The new position is dated today.
            Assert.Equal(DateTime.Today, ((DateTime)pozycja[2]).Date);
        }

        [Fact]
        public void Wydanie_punktow_na_wybrana_nagrode()
        {
            Szczegoly("ADAMSKI",
                Okno<szczegKH>(s => Klik(s, "piDel")),
                Okno<punkty>(p =>
                {
                    Assert.Equal("Wydaj punkty", p.button1.Text);
                    // In spend mode the amount to add is disabled instead.
                    Assert.False(p.numericUpDown1.Enabled);
                    Klik(p.piNagrody);
                }),
                Okno<nagrody>(n =>
                {
                    // Opened as a picker, the rewards list hides its add link and shows one of the
                    // three seeded rewards.
                    Assert.False(n.liDodaj.Visible);
                    Assert.Equal(1, n.dataGridView1.Rows.Count);
                    DwuKlik(n.dataGridView1, "Symbol", "KUBEK");
                }),
                Okno<punkty>(p =>
                {
                    // Double-clicking fills in the reward's 40 points and its name and description
                    // joined by CRLF.
                    Assert.Equal(40, p.numericUpDown2.Value);
                    Assert.Equal("Kubek\r\nKubek z logo", p.textOpis.Text);
                    p.button1.PerformClick();
                }),
                Okno<szczegKH>(s =>
                {
                    // Spent points become −30 − 40 = −70, and available points become 120 − 40 =
                    // 80.
                    Assert.Equal("-70,00", s.lbPunktyWydane.Text);
                    Assert.Equal("80,00", s.lbPunktyDostepne.Text);
                    s.Close();
                }));
            var pozycje = Baza.Tabela("select nex_ob_PunktyPlus, nex_ob_PunktyMinus from nex_loj_pozycje where nex_ob_PunktyMinus = -40");
            // The spend is stored as −40 in the minus column with 0 in the plus column.
            Assert.Equal(0m, pozycje.Rows[0][0]);
        }

        [Fact]
        public void Wydanie_ponad_saldo_odrzucone()
        {
            Baza.Zapisz("BOREK", 2, "20260301");
            Szczegoly("ADAMSKI",
                Okno<szczegKH>(s => Klik(s, "piDel")),
                Okno<punkty>(p => { p.numericUpDown2.Value = 120.01m; p.button1.PerformClick(); }),
                Komunikat("Brak wystarczającej liczby punktów"),
                Okno<punkty>(p => p.Close()),
                Okno<szczegKH>(s => s.Close()));
            // This customer, enrolled on 2026-03-01, has no points, so piDel is refused before the
            // points window opens.
            Szczegoly("BOREK",
                Okno<szczegKH>(s => { Assert.Equal("0,00", s.lbPunktyDostepne.Text); Klik(s, "piDel"); }),
                Komunikat("Brak punktów możliwych do wydania"),
                Okno<szczegKH>(s => s.Close()));
            // Neither refusal wrote anything, so only the three seeded positions remain.
            Assert.Equal(3, Baza.Tabela("select * from nex_loj_pozycje").Rows.Count);
        }

        [Fact]
        public void Wydruk_wydania_nagrody()
        {
            Szczegoly("ADAMSKI",
                Okno<szczegKH>(s => { Wiersz(s.dataGridView4, "Opis", "Kubek\r\nKubek z logo"); Klik(s, "piDrukujNagroda"); }),
                Okno<drukuj>(d =>
                {
                    // The −30 spend prints as 30, and the CRLF in the description prints as <br>.
                    Assert.Contains("Nagroda: Kubek<br>Kubek z logo<br>Wykorzystane punkty: 30<br>", Wydruk());
                    d.Close();
                }),
                Okno<szczegKH>(s => { Wiersz(s.dataGridView4, "Opis", "premia"); Klik(s, "piDrukujNagroda"); }),
                Komunikat("Proszę wybrać wydanie punktów"),
                Okno<szczegKH>(s => s.Close()));
            Baza.Zapisz("BOREK", 2, "20260301");
            Szczegoly("BOREK",
                Okno<szczegKH>(s => { Assert.Equal(0, s.dataGridView4.Rows.Count); Klik(s, "piDrukujNagroda"); }),
                Komunikat("Proszę wybrać wydanie punktów"),
                Okno<szczegKH>(s => s.Close()));
        }

        [Fact]
        public void Przypisanie_i_odpiecie_poleconych()
        {
            Baza.Zapisz("DUDEK", 4, "20260101");
            Szczegoly("ADAMSKI",
                Okno<szczegKH>(s => Klik(s.liDodaj)),
                Okno<Dostawca>(d =>
                {
                    Assert.Equal("Przypisz klienta", d.Text);
                    // Double-clicking in the picker assigns that customer and returns to szczegKH.
                    DwuKlik(d.dataGridView1, "Symbol", "DUDEK");
                }),
                Okno<szczegKH>(s => { Wiersz(s.dataGridView1, "Symbol", "CIESLAK"); Klik(s, "liUsun"); }),
                Komunikat("Usunąć powazanie kontrahenta", DialogResult.Yes),
                Okno<szczegKH>(s => Klik(s, "btZapisz")));
            var pola = Baza.Tabela("select kh_Symbol, kh_Pole1 from kh__Kontrahent where kh_Pole1 <> '' order by kh_Symbol");
            Assert.Equal(1, pola.Rows.Count);
            // Afterwards, only the newly assigned customer carries a referrer in kh_Pole1, and the
            // removed one no longer does.
            Assert.Equal("DUDEK", pola.Rows[0][0]);
        }
    }
}
