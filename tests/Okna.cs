/*
 * Runs Windows Forms test scripts on one background STA thread that takes its work from a blocking
 * queue. Kolejno posts one run to that queue. The run arms a polling timer for the first step and
 * then starts the action, and the action's modal ShowDialog loop keeps that timer ticking. On each
 * tick the topmost visible form is checked against the head step. When it matches, the step is
 * dequeued, the next step's timer is armed and the step's action runs, which usually opens the
 * next modal window. If a window never appears or a step fails, every open form is closed so the
 * modal loops unwind, and the first error is rethrown on the test thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace program.Tests
{
    /// <summary>
    /// Drives the forms on one UI thread: an action (a click that opens a modal window) runs, and
    /// each step answers the next window that comes on top, a form of its type or a MessageBox.
    /// </summary>
    public static class Okna
    {
        /// <summary>
        /// A script step. Opis names the awaited window in error messages, Pasuje decides whether
        /// the topmost form is the expected one, and Akcja then drives that form.
        /// </summary>
        public class Krok
        {
            internal string Opis;
            internal Func<Form, bool> Pasuje;
            internal Action<Form> Akcja;
        }

        /// <summary>
        /// Each Kolejno run is posted here and executed in order by the single UI thread, so the
        /// forms are only ever touched from that thread.
        /// </summary>
        static readonly BlockingCollection<Action> kolejka = new BlockingCollection<Action>();
        /// <summary>
        /// Holds only the timer of the step that is currently waiting. Kolejno stops it at the end
        /// so a leftover timer does not keep polling after the run is over.
        /// </summary>
        static System.Windows.Forms.Timer zegar;

        /// <summary>
        /// The thread is a background thread so it cannot keep the test process alive. It uses STA
        /// because Windows Forms requires a single-threaded apartment.
        /// </summary>
        static Okna()
        {
            var watek = new Thread(() => { foreach (var a in kolejka.GetConsumingEnumerable()) a(); }) { IsBackground = true };
            watek.SetApartmentState(ApartmentState.STA);
            watek.Start();
        }

        public static Krok Okno<T>(Action<T> akcja) where T : Form
        {
            // The form is matched with is, so a form derived from T also satisfies the step.
            return new Krok { Opis = typeof(T).Name, Pasuje = f => f is T, Akcja = f => akcja((T)f) };
        }

        public static Krok Komunikat(string tekst, DialogResult odpowiedz = DialogResult.OK)
        {
            return new Krok
            {
                Opis = "komunikat \"" + tekst + "\"",
                Pasuje = f => f.GetType().Name == "MessageBoxForm",
                Akcja = f =>
                {
                    // Setting DialogResult on a modal form closes it. This happens before the
                    // assertion, so the box closes even when its text does not match.
                    f.DialogResult = odpowiedz;
                    Assert.Contains(tekst, (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                }
            };
        }

        public static void Kolejno(Action akcja, params Krok[] kroki)
        {
            // This is written only on the UI thread and read only after gotowe is set, which
            // orders the write before the read.
            Exception blad = null;
            var gotowe = new ManualResetEventSlim();
            kolejka.Add(() =>
            {
                var q = new Queue<Krok>(kroki);
                try
                {
                    // The timer is armed before akcja because akcja usually calls ShowDialog,
                    // which blocks until its form closes. The timer's ticks run inside that modal
                    // loop.
                    if (q.Count > 0) Czekaj(q, e => blad = blad ?? e);
                    akcja();
                    // A step still queued after the action returns means its window never
                    // appeared.
                    if (q.Count > 0) throw new Exception("nie pojawiło się okno: " + q.Peek().Opis);
                }
                catch (Exception e)
                {
                    // blad ?? e keeps the first error, so a timeout or a failed step is not
                    // replaced by a later failure raised while the forms close.
                    blad = blad ?? e;
                }
                finally
                {
                    zegar?.Stop();
                    gotowe.Set();
                }
            });
            // A stalled UI fails the test with this message after three minutes instead of hanging
            // it.
            Assert.True(gotowe.Wait(TimeSpan.FromMinutes(3)), "okna nie odpowiadają");
            // The error is rethrown on the test thread with its original stack trace.
            if (blad != null) ExceptionDispatchInfo.Capture(blad).Throw();
        }

        // A new timer per step: Mono fires a timer's Tick only when the timer is not already inside it.
        static void Czekaj(Queue<Krok> q, Action<Exception> blad)
        {
            // Each step gets its own 30-second deadline, counted from when it is armed, and is
            // polled every 50 ms.
            var termin = DateTime.Now.AddSeconds(30);
            var t = zegar = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += delegate
            {
                // The last visible entry in OpenForms is taken as the window on top.
                Form okno = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                Krok krok = q.Peek();
                if (okno == null || !krok.Pasuje(okno))
                {
                    // If no window or the wrong window is on top, polling continues until the
                    // deadline.
                    if (DateTime.Now < termin) return;
                    t.Stop();
                    blad(new TimeoutException("nie pojawiło się okno: " + krok.Opis));
                    // Closing every form ends the pending ShowDialog calls, so akcja returns and
                    // Kolejno can finish.
                    Zamknij();
                    return;
                }
                // The next step's timer is armed before Akcja runs because Akcja commonly opens
                // another modal window and does not return until that window closes.
                t.Stop();
                q.Dequeue();
                if (q.Count > 0) Czekaj(q, blad);
                try
                {
                    krok.Akcja(okno);
                }
                catch (Exception e)
                {
                    // Steps that use Wywolaj report failures wrapped in TargetInvocationException,
                    // so the inner exception is unwrapped to report the assertion itself.
                    blad(e is TargetInvocationException ? e.InnerException : e);
                    Zamknij();
                }
            };
            t.Start();
        }

        static void Zamknij()
        {
            // The list is copied with ToList because Close changes OpenForms, and it is reversed
            // so the topmost forms close first.
            foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList()) f.Close();
        }

        /// <summary>A click as the user makes it, also on the controls that a form keeps private.</summary>
        public static void Klik(Control c)
        {
            // For a LinkLabel, the click is raised for its first link only.
            if (c is LinkLabel l) Wywolaj(l, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(l.Links[0]));
            else Wywolaj(c, "OnClick", EventArgs.Empty);
        }

        public static void Klik(Form f, string nazwa)
        {
            // Find also searches child controls, and Single throws when the name matches no
            // control or several.
            Klik(f.Controls.Find(nazwa, true).Single());
        }

        public static T Kontrolka<T>(Form f, string nazwa) where T : Control
        {
            return (T)f.Controls.Find(nazwa, true).Single();
        }

        /// <summary>Selects the row whose column holds the value, as a click on it does.</summary>
        public static void Wiersz(DataGridView g, string kolumna, string wartosc)
        {
            // Picks the first row whose cell value, turned into text by ToString, equals wartosc.
            DataGridViewRow r = g.Rows.Cast<DataGridViewRow>().First(x => x.Cells[kolumna].Value.ToString() == wartosc);
            // The row's first visible cell becomes the current cell, and that cell's column is
            // then used for the click event.
            g.CurrentCell = r.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            Wywolaj(g, "OnCellClick", new DataGridViewCellEventArgs(g.CurrentCell.ColumnIndex, r.Index));
        }

        public static void DwuKlik(DataGridView g, string kolumna, string wartosc)
        {
            Wiersz(g, kolumna, wartosc);
            Wywolaj(g, "OnCellDoubleClick", new DataGridViewCellEventArgs(g.CurrentCell.ColumnIndex, g.CurrentCell.RowIndex));
        }

        static void Wywolaj(Control c, string metoda, EventArgs e)
        {
            // The protected On method is looked up by the exact runtime type of the event
            // arguments.
            MethodInfo m = c.GetType().GetMethod(metoda, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null);
            m.Invoke(c, new object[] { e });
        }
    }
}
