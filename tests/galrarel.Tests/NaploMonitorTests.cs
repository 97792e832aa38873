/*
 * Drives the log listing FLeker, the Monitor error grid and Form1's timer handler, mostly by
 * calling private handlers through reflection with M. UjGyoker makes a fresh root with a tmp
 * folder and points Form1.mszamlaxml_path at it. Sor adds monitor rows for tax number 12345678
 * with a chosen status, send result and settled flag. The monitor test stands in for Form1's save
 * timer with a local action, so the order of tick, save and filter is fixed exactly. The printing
 * test starts a CUPS daemon when none runs, adds a label printer and removes it again in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace galrarel.Tests
{
    /// <summary>
    /// The log and monitor jobs through their handlers: FLeker's listing, the Monitor's unsettled-errors view
    /// with a rendezve tick, and the tray icon switch in Form1's timer.
    /// </summary>
    public class NaploMonitorTests : Form1Statikusok
    {
        const BindingFlags B = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        /// <summary>
        /// Looks the method up by name across every member kind; an overloaded name would make
        /// GetMethod throw AmbiguousMatchException.
        /// </summary>
        static object M(Type t, object o, string nev, params object[] a) => t.GetMethod(nev, B).Invoke(o, a);
        static T C<T>(Form f, string nev) where T : Control => (T)f.Controls.Find(nev, true)[0];

        static string UjGyoker()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "/";
            Directory.CreateDirectory(root + "tmp");
            Form1.mszamlaxml_path = root;
            return root;
        }

        /// <summary>
        /// A null status or rendezve is stored as DBNull, as in rows that were never set.
        /// </summary>
        static void Sor(DataTable t, string szamla, string status, string kuldes, object rendezve = null)
        {
            DataRow r = t.NewRow();
            r["szamla"] = szamla;
            r["adoszam"] = "12345678";
            r["status"] = (object)status ?? DBNull.Value;
            r["kuldes"] = kuldes;
            r["rendezve"] = rendezve ?? DBNull.Value;
            t.Rows.Add(r);
        }

        [Fact]
        public void FLeker_lists_a_period_over_two_monthly_logs_with_their_last_lines()
        {
            string root = UjGyoker();
            Directory.CreateDirectory(root + "12345678");
            DateTime elozo = DateTime.Now.AddMonths(-1);
            // Each entry is a header line "date time - kind - number - tax" followed by indented
            // lines. SZ-9 belongs to another tax number and must be filtered out with its indented
            // line.
            File.WriteAllLines(root + "galrarel_" + elozo.ToString("yyyyMM") + ".txt", new[] {
                elozo.ToString("yyyy.MM") + ".02 09:00:00 - F - SZ-1 - 12345678", "  Feladás SZ-1",
                elozo.ToString("yyyy.MM") + ".02 09:01:00 - F - SZ-9 - 87654321", "  Feladás SZ-9",
                elozo.ToString("yyyy.MM") + ".03 10:00:00 - L - TR1 - 12345678", "  SZ-1(DONE)", "  utolsó előző" });
            File.WriteAllLines(root + "galrarel_" + DateTime.Now.ToString("yyyyMM") + ".txt", new[] {
                DateTime.Now.ToString("yyyy.MM.dd") + " 08:00:00 - F - SZ-2 - 12345678", "  Feladás SZ-2", "  utolsó mostani" });
            FLeker f = new FLeker(root);
            f.Show();
            // The combo preselects the only company folder under the root.
            Assert.Equal("12345678", C<ComboBox>(f, "cbAdoszam").Text);
            // The period starts on the first day of the previous month, so both monthly logs are
            // read.
            C<DateTimePicker>(f, "dtp1").Value = new DateTime(elozo.Year, elozo.Month, 1);
            C<Button>(f, "bLeker").PerformClick();

            string[] lista = File.ReadAllLines(root + "lista.txt");
            // 8 lines: 2 for SZ-1 and 3 for the L entry from the previous month, plus 3 from the
            // current month; SZ-9's 2 lines are left out.
            Assert.Equal(8, lista.Length);
            // Index 4 is the last kept line of the previous month, so each log's trailing lines
            // stay with their entry.
            Assert.Equal("  utolsó előző", lista[4]);
            Assert.Equal("  utolsó mostani", lista[7]);
            Assert.DoesNotContain(lista, s => s.Contains("SZ-9"));
            // The rich text box shows the same lines joined by "\n"; TrimEnd drops the final
            // newline.
            Assert.Equal(string.Join("\n", lista), C<RichTextBox>(f, "rtbNaplo").Text.TrimEnd('\n'));
            // No dvanv_* files are left in the root after listing.
            Assert.Empty(Directory.GetFiles(root, "dvanv_*"));

            // Only the submissions; then the invoice number, which reads the current month alone.
            C<RadioButton>(f, "rbFeladasok").Checked = true;
            C<Button>(f, "bLeker").PerformClick();
            // With rbFeladasok, the " - L - " entries and their lines are dropped.
            Assert.DoesNotContain(File.ReadAllLines(root + "lista.txt"), s => s.Contains(" - L - "));
            C<RadioButton>(f, "rbSzamla").Checked = true;
            C<TextBox>(f, "textSzamla").Text = "SZ-";
            C<Button>(f, "bLeker").PerformClick();
            // lista.Skip(5) is exactly the current month's three lines: the number search reads
            // only the current month's log, even though the period starts a month earlier.
            Assert.Equal(lista.Skip(5), File.ReadAllLines(root + "lista.txt"));
            f.Close();
        }

        [Fact]
        public void FLeker_prints_the_listing_on_a_printer_that_lists_no_A4()
        {
            // A CUPS label printer, which offers label sizes only; stopped, so its jobs wait.
            if (!File.Exists("/run/cups/cups.sock"))
                Process.Start("cupsd").WaitForExit();
            // Without -E the printer stays disabled, so the job is queued and not sent to port
            // 9100; its sample PPD lists label sizes only.
            Process.Start("lpadmin", "-p galrarel_cimke -v socket://127.0.0.1:9100 -m drv:///sample.drv/dymo.ppd").WaitForExit();
            // cupsaccept makes the disabled queue still accept jobs.
            Process.Start("cupsaccept", "galrarel_cimke").WaitForExit();
            string root = UjGyoker();
            Directory.CreateDirectory(root + "12345678");
            File.WriteAllLines(root + "galrarel_" + DateTime.Now.ToString("yyyyMM") + ".txt", new[] {
                DateTime.Now.ToString("yyyy.MM.dd") + " 08:00:00 - F - SZ-2 - 12345678", "  Feladás SZ-2" });
            FLeker f = new FLeker(root);
            // The print dialog: the label printer, then OK.
            Timer t = new Timer { Interval = 200 };
            // On each tick, every open modal dialog gets the label printer chosen in its only
            // combo box and is confirmed with its accept button.
            t.Tick += (s, e) =>
            {
                foreach (Form d in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToArray())
                {
                    Alatt(d).OfType<ComboBox>().Single().SelectedItem = "galrarel_cimke";
                    ((Button)d.AcceptButton).PerformClick();
                }
            };
            try
            {
                f.Show();
                C<Button>(f, "bLeker").PerformClick();
                // The timer starts just before the click, because the print dialog is modal and
                // the click does not return until the dialog is closed.
                t.Start();
                C<Button>(f, "button2").PerformClick();
                // After printing on a printer with no A4, the private mSzurtInit field must read
                // 2.
                Assert.Equal(2, typeof(FLeker).GetField("mSzurtInit", B).GetValue(f));
            }
            finally
            {
                t.Dispose();
                f.Close();
                // The printer is deleted even when the test fails, so later runs can add it again.
                Process.Start("lpadmin", "-x galrarel_cimke").WaitForExit();
            }
        }

        /// <summary>
        /// Flattens the control tree depth-first, each control before its children, so controls
        /// nested in panels are found too.
        /// </summary>
        static IEnumerable<Control> Alatt(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Alatt(x)));

        [Fact]
        public void Monitor_error_view_shows_unsettled_errors_and_a_tick_survives_Szures_and_reaches_monitor_xml()
        {
            Form1 f = Form1Tests.UjForm(out string root);
            Form1.monitorxmlok = true;
            // The save flag starts lowered, so only the ticks below raise it.
            Form1.monitor_mentes_kell = false;
            DSNaplo.dtMonitorDataTable t = Form1Tests.Monitor(f);
            Sor(t, "A1", "ABORTED", "OK");
            Sor(t, "A2", null, "HIBA");
            Sor(t, "A3", "DONE", "OK");
            // A1 is aborted and unsettled, A2 failed to send, A3 is done, and A4 is aborted but
            // already settled, so the error view should list A1 and A2 only.
            Sor(t, "A4", "ABORTED", "OK", true);
            // The Form1 timer: saves monitor.xml when the flag is up, then lowers it.
            Action idozito = () => { if (Form1.monitor_mentes_kell) { M(typeof(Form1), null, "monitor_mentese", false); Form1.monitor_mentes_kell = false; } };

            // The menu handler opens a Monitor window; Last picks the newest one.
            M(typeof(Form1), f, "miHibasSzamlak_Click", null, EventArgs.Empty);
            Monitor m = Application.OpenForms.OfType<Monitor>().Last();
            DataGridView g = C<DataGridView>(m, "dataGridView1");
            Assert.Equal(new[] { "A1", "A2" }, g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value.ToString()));
            Assert.Equal("Tételek száma: 2", C<TextBox>(m, "textRekordszam").Text);

            // Ticks as a click gives them: the last row first, which leaves the view, and the grid
            // stays usable; the timer has saved before Szűrés hands the tick on.
            Tick(m, g, 1);
            // Ticking A2 removes it from the view, leaving one row.
            Assert.Single(g.Rows);
            // The current cell is moved onto the remaining row; the grid still accepts it after
            // the removal.
            g.CurrentCell = g[0, 0];
            // The save runs here, before Szűrés, so the tick given to A2 must survive both the
            // save and the re-filter.
            idozito();
            C<Button>(m, "btSzures").PerformClick();
            Assert.Equal("Tételek száma: 1", C<TextBox>(m, "textRekordszam").Text);
            Tick(m, g, 0);
            idozito();
            m.Close();
            // A third save after closing the window writes A1's tick as well.
            idozito();
            DSNaplo.dtMonitorDataTable mentett = new DSNaplo.dtMonitorDataTable();
            mentett.ReadXml(root + "monitor.xml");
            // Rows stay in the order they were added: A1 and A2 now settled, A3 untouched as
            // DBNull, A4 settled from the start.
            Assert.Equal(new object[] { true, true, DBNull.Value, true }, mentett.Rows.Cast<DataRow>().Select(r => r["rendezve"]));
        }

        static void Tick(Monitor m, DataGridView g, int sor)
        {
            // Column 9 is the rendezve checkbox. Its edited value is set before the handler is
            // called, as a real click would set it.
            g.CurrentCell = g[9, sor];
            ((IDataGridViewEditingCell)g.CurrentCell).EditingCellFormattedValue = true;
            M(typeof(Monitor), m, "dataGridView1_CellContentClick", g, new DataGridViewCellEventArgs(9, sor));
        }

        [Fact]
        public void Timer_shows_the_error_icon_while_an_aborted_or_failed_row_is_unsettled()
        {
            Form1 f = Form1Tests.UjForm(out string root);
            Form1Tests.S(null, "aTimer", new System.Timers.Timer());
            DSNaplo.dtMonitorDataTable t = Form1Tests.Monitor(f);
            // The timer sets the icon through Invoke, which needs the window's handle.
            IntPtr h = f.Handle;
            NotifyIcon ikon = (NotifyIcon)Form1Tests.F(f, "notifyIcon1");
            // Runs the timer handler once, then compares the tray icon by reference with the named
            // resource property.
            Func<string, bool> ez = nev => { M(typeof(Form1), f, "OnTimedEvent", null, EventArgs.Empty);
                return ikon.Icon == typeof(Form1).Assembly.GetType("galrarel.Properties.Resources").GetProperty(nev, B).GetValue(null); };
            try
            {
                Sor(t, "A1", "DONE", "OK");
                Sor(t, "A2", "ABORTED", "OK", true);
                // Only a done row and a settled aborted row exist, so the normal icon is shown.
                Assert.True(ez("galrarel"));
                Sor(t, "A3", null, "HIBA");
                // The unsettled A3 with kuldes "HIBA" switches the tray to the error icon.
                Assert.True(ez("dvnavp2"));
                t.Select("szamla='A3'")[0]["rendezve"] = true;
                // Settling A3 brings the normal icon back.
                Assert.True(ez("galrarel"));
            }
            finally
            {
                ((FileStream)Form1Tests.F(f, "fsRun"))?.Close();
                // The form is disposed after its fsRun stream is closed in the line above.
                f.Dispose();
            }
        }
    }
}
