/*
 * Runs the invoice-query windows and background jobs end to end against the NavStubFixture, which
 * serves fixed invoices and exposes its tax number, login, keys and API object. Each test builds a
 * Form1 through Program and writes a company folder with Ceg under its own subfolder of nav.Root.
 * It then clicks buttons and waits with Var, which pumps the message loop until a condition holds
 * so that handlers finishing later can update the window. A timer started in the constructor
 * closes every modal dialog and records its text in dobozok, so a test can assert on the messages
 * the program showed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using Xunit;

namespace galrarel.Tests
{
    /// <summary>
    /// The invoice queries as the program joins them, against the NAV stand-in (INV/1, INV/2 of
    /// 2024-03-01 and INV/3 of 2024-03-05 in EUR): FLetoltSzamlak's handlers, TSzamla_leker's
    /// daily run and MonitorRecover's rebuild and save.
    /// </summary>
    public class InvoiceQueryTests : Form1Statikusok, IClassFixture<NavStubFixture>
    {
        /// <summary>
        /// These flags reach private and static members, which the tests read or set by reflection:
        /// mpath, msgbox_text, aTimer and FoSender.
        /// </summary>
        const BindingFlags B = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        readonly NavStubFixture nav;
        // The texts of the message boxes the program showed; each is closed once it is open.
        readonly List<string> dobozok = new List<string>();
        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the UI thread while DoEvents or a dialog's
        /// own message loop is pumping; this is how it gets to close modal boxes that would
        /// otherwise block the test.
        /// </summary>
        readonly Timer dobozZaro = new Timer { Interval = 100 };

        public InvoiceQueryTests(NavStubFixture f)
        {
            nav = f;
            dobozZaro.Tick += (s, e) =>
            {
                // ToArray takes a copy first, because closing a form changes Application.OpenForms
                // during the loop.
                foreach (Form d in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToArray())
                {
                    // The private msgbox_text field is used when the dialog type has one;
                    // otherwise the window title is recorded.
                    dobozok.Add((string)d.GetType().GetField("msgbox_text", B)?.GetValue(d) ?? d.Text);
                    d.Close();
                }
            };
            dobozZaro.Start();
        }

        public override void Dispose()
        {
            // The timer is disposed before the base cleanup, so no tick closes forms during
            // teardown.
            dobozZaro.Dispose();
            base.Dispose();
        }

        static Control C(Form f, string nev) => f.Controls.Find(nev, true)[0];

        /// <summary>
        /// Polls at most mp*20 times with 50 ms sleeps, which is about mp seconds; for example, mp
        /// = 30 gives 600 tries. The final Assert re-checks the condition, so a timeout fails the
        /// test.
        /// </summary>
        static void Var(Func<bool> kesz, int mp = 20)
        {
            for (int i = 0; i < mp * 20 && !kesz(); i++)
            {
                // DoEvents lets the window handle its posted work and lets the dialog-closing
                // timer fire while the test thread waits.
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            Assert.True(kesz());
        }

        // A program whose invoice root is root (and its own folder too, for MonitorRecover's mail).
        Form1 Program(string root)
        {
            Directory.CreateDirectory(root + "tmp");
            // The API object is replaced, so every query from this program goes to the fixture.
            Form1 f = new Form1("A") { RFoInterfesz = nav.Api };
            // mpath is set without a trailing "/", while the invoice root keeps one; both point at
            // the same folder.
            typeof(Form1).GetField("mpath", B).SetValue(f, root.TrimEnd('/'));
            Form1.mszamlaxml_path = root;
            return f;
        }

        // The company folder of the stand-in's user, with the given [param] lines.
        string Ceg(string root, params string[] param)
        {
            Directory.CreateDirectory(root + nav.Tax);
            // The password and sign key are stored StringCipher-encrypted, as Fadoszam stores
            // them; any extra lines given by the caller follow the [param] header.
            File.WriteAllLines(root + nav.Tax + "/nav.ini", new[] { "[connection]", "tax=" + nav.Tax + "-2-41", "name=Teszt Kft.", "user=" + nav.Login,
                "password=" + StringCipher.Encrypt(nav.Password, "CIPHER_KEY_PLACEHOLDER"), "signkey=" + StringCipher.Encrypt(nav.SignKey, "CIPHER_KEY_PLACEHOLDER"), "[param]" }.Concat(param));
            return root + nav.Tax + "/";
        }

        // Számlák lekérdezése as the menu opens it, set to March 2024.
        FLetoltSzamlak Ablak(string root, out string ceg, params string[] param)
        {
            Form1 program = Program(root);
            ceg = Ceg(root, param);
            // The last argument is an empty monitor table, so the window starts with no monitor
            // rows.
            FLetoltSzamlak f = new FLetoltSzamlak(program, root, "RID", new DSNaplo.dtMonitorDataTable());
            f.Show();
            ((DateTimePicker)C(f, "dtp1")).Value = new DateTime(2024, 3, 1);
            ((DateTimePicker)C(f, "dtp2")).Value = new DateTime(2024, 3, 31);
            return f;
        }

        /// <summary>
        /// A query is finished when labelFolyamatban is hidden again, so each click waits for that.
        /// </summary>
        static void Gomb(FLetoltSzamlak f, string gomb)
        {
            ((Button)C(f, gomb)).PerformClick();
            Var(() => !C(f, "labelFolyamatban").Visible);
        }

        // Whether the grid paints any text into the second cell of its first row.
        static bool Latszik(DataGridView g)
        {
            // The rectangle of column 1, row 0, which holds the invoice number.
            System.Drawing.Rectangle r = g.GetCellDisplayRectangle(1, 0, false);
            using (System.Drawing.Bitmap b = new System.Drawing.Bitmap(g.Width, g.Height))
            {
                g.DrawToBitmap(b, new System.Drawing.Rectangle(0, 0, g.Width, g.Height));
                // A 2-pixel margin skips the cell borders; any pixel darker than brightness 0.3
                // counts as painted text.
                for (int x = r.Left + 2; x < r.Right - 2; x++)
                    for (int y = r.Top + 2; y < r.Bottom - 2; y++)
                        if (b.GetPixel(x, y).GetBrightness() < 0.3)
                            return true;
            }
            return false;
        }

        [Fact]
        public void FLetoltSzamlak_interval_query_shows_the_invoices_and_Mentes_files_them_by_the_queried_company_and_direction()
        {
            FLetoltSzamlak f = Ablak(nav.Root + "lista/", out string ceg);
            Form1.monitorxmlok = true;
            try
            {
                Gomb(f, "btLeker");
                DataGridView g = (DataGridView)C(f, "dataGridView1");
                // The numbers are sorted before comparing, so the grid's row order does not
                // matter.
                Assert.Equal(new[] { "INV/1", "INV/2", "INV/3" }, g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()).OrderBy(s => s));
                DataGridViewRow inv3 = g.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[1].Value.ToString() == "INV/3");
                // The expected texts are built with string.Format("{0:N2}") in the current
                // culture, so the check holds whatever group and decimal separators are set. The
                // values also check each other: 40000.00 + 10800.00 = 50800.00.
                Assert.Equal(new[] { "2024-03-05", "INV/3", "CREATE", "Vevő, Kft.", string.Format("{0:N2} EUR", 100.0), string.Format("{0:N2}", 40000.0),
                    string.Format("{0:N2}", 10800.0), string.Format("{0:N2}", 50800.0), "EUR" }, inv3.Cells.Cast<DataGridViewCell>().Select(c => c.Value.ToString()));
                Assert.True(Latszik(g), "the grid paints no text");
                Assert.Equal("Tételszám : 3", C(f, "textTetelszam").Text);
                // Three invoices of 100 EUR net each give 300; the gross of 381 is 3 × 127.
                Assert.Equal(string.Format("{0:N2} EUR", 300.0), C(f, "textNetto").Text);
                Assert.Equal(string.Format("{0:N2} EUR", 381.0), C(f, "textBrutto").Text);

                // Egy számla for another company between the query and Mentés.
                Directory.CreateDirectory(nav.Root + "lista/87654321");
                // The second company has only a [connection] section with its tax number and name.
                File.WriteAllLines(nav.Root + "lista/87654321/nav.ini", new[] { "[connection]", "tax=87654321-2-13", "name=Minta Bt." });
                C(f, "cbAdoszam").Text = "87654321";
                C(f, "textSzamlatol").Text = "INV/1";
                // A single-invoice query for 87654321 runs between the interval query and Mentés;
                // the asserts below show that Mentés still files by the company of the interval
                // query.
                Gomb(f, "btEgySzamla");
                // Single also asserts that the query opened exactly one Leker1Szamla window.
                Application.OpenForms.OfType<Leker1Szamla>().Single().Close();

                ((RadioButton)C(f, "rbBejovo")).Checked = true;
                ((ToolStripMenuItem)typeof(FLetoltSzamlak).GetField("mentésToolStripMenuItem", B).GetValue(f)).PerformClick();
                // The files are split by issue day: INV/1 and INV/2 of 2024-03-01 give two lines,
                // INV/3 of 2024-03-05 gives one. Although rbBejovo was checked just before, the
                // files still go to the szamla folder of the queried direction, not szamlab.
                Assert.Equal(2, File.ReadAllLines(ceg + "szamla/2024/03/szamlak_" + nav.Tax + "_20240301.csv").Length);
                Assert.Single(File.ReadAllLines(ceg + "szamla/2024/03/szamlak_" + nav.Tax + "_20240305.csv"));
                Assert.False(Directory.Exists(ceg + "szamlab"));
                Assert.False(Directory.Exists(nav.Root + "lista/87654321/szamla"));
                // The success message is the only dialog shown during the whole test.
                Assert.Equal(new[] { "A lekérdezett számlák sikeresen mentve lettek napi bontásban!" }, dobozok);
            }
            finally
            {
                f.Close();
            }
        }

        [Fact]
        public void FLetoltSzamlak_totals_take_the_grids_number_filter_and_an_empty_query_leaves_no_rows()
        {
            FLetoltSzamlak f = Ablak(nav.Root + "szuro/", out _);
            DataGridView g = (DataGridView)C(f, "dataGridView1");
            // A "to" bound with digits compares the digits of the numbers: INV/1 and INV/2.
            C(f, "textSzamlaig").Text = "2";
            Gomb(f, "btLeker");
            // With the number filter "2", only INV/1 and INV/2 are listed.
            Assert.Equal(2, g.Rows.Count);
            // The totals follow the filter: 2 × 100 EUR = 200.
            Assert.Equal(string.Format("{0:N2} EUR", 200.0), C(f, "textNetto").Text);

            ((DateTimePicker)C(f, "dtp1")).Value = new DateTime(2024, 6, 1);
            ((DateTimePicker)C(f, "dtp2")).Value = new DateTime(2024, 6, 30);
            // No invoices fall in June, so the query comes back empty.
            Gomb(f, "btLeker");
            Assert.Equal(0, g.Rows.Count);
            // On an empty result, the item-count box shows a message instead of a count.
            Assert.Equal("A lekérdezés nem talált ilyen számlát!", C(f, "textTetelszam").Text);
            f.Close();
        }

        [Fact]
        public void FLetoltSzamlak_cancelled_export_clears_the_flag_and_a_whole_one_writes_the_xmls_and_lastklxml()
        {
            // autklxml=1 is written into the company's [param] section.
            FLetoltSzamlak f = Ablak(nav.Root + "xml/", out string ceg, "autklxml=1");
            IniFile ini = new IniFile(ceg + "nav.ini");
            try
            {
                // Megszakítás pressed while the export runs.
                Form1.stop_CQID = true;
                // With the stop flag already raised, the export ends without writing anything.
                Gomb(f, "btKixml");
                // The handler lowers the flag again, so the next export can run.
                Assert.False(Form1.stop_CQID);
                Assert.Empty(dobozok);
                // A stopped export records no lastklxml date.
                Assert.Equal("", ini.IniReadValue("param", "lastklxml"));

                Gomb(f, "btKixml");
                // The "/" in invoice numbers becomes "_" in file names, and the files go under
                // klxml/yyyy/MM of the issue month.
                Assert.Equal(new[] { "INV_1.xml", "INV_2.xml", "INV_3.xml" }, Directory.GetFiles(ceg + "klxml/2024/03").Select(Path.GetFileName).OrderBy(s => s));
                Assert.Equal(new[] { "3 db XML lekérdezése és mentése sikeresen befejezödött." }, dobozok);
                // A complete export stores today's date as yyyy.MM.dd in lastklxml.
                Assert.Equal(DateTime.Now.ToString("yyyy.MM.dd"), ini.IniReadValue("param", "lastklxml"));
            }
            finally
            {
                // The static flag is reset even on failure, so later tests are not stopped.
                Form1.stop_CQID = false;
                f.Close();
            }
        }

        [Fact]
        public void TSzamla_leker_daily_run_writes_the_day_lists_the_run_logs_and_the_outbound_xmls()
        {
            string root = nav.Root + "napi/";
            Form1 program = Program(root);
            string ceg = Ceg(root, "autklxml=1");
            DateTime nap = DateTime.Now.AddDays(-3);
            // The fixture gets an extra invoice, NAPI/1, issued three days ago, for the daily run
            // to find.
            nav.Send("NAPI/1", nap.ToString("yyyy-MM-dd"));
            program.EngedelyezettAdoszamok.Add(nav.Tax);
            // The tax number is both permitted and registered as a company with its root folder,
            // and the daily run queries that company.
            program.RCegek.Add(new Company { adoszam = nav.Tax, rootpath = ceg });
            Type t = typeof(Form1).Assembly.GetType("galrarel.TSzamla_leker");
            // TSzamla_leker is not reached by name here, so it is created by reflection; the
            // constructor starts the run, and nothing further is called on the instance.
            Activator.CreateInstance(t, program, "RID", nav.Api, root, new DSNaplo.dtMonitorDataTable());
            try
            {
                // The run is finished when an nkv_*.nkg log appears in jtett; the wait is up to 30
                // s.
                Var(() => Directory.Exists(ceg + "jtett") && Directory.GetFiles(ceg + "jtett", "nkv_*.nkg").Length > 0, 30);
                string ho = nap.ToString("yyyy/MM/");
                // The day file uses ";" separators and "." decimals regardless of culture, unlike
                // the grid's N2 texts.
                Assert.StartsWith(nap.ToString("yyyy-MM-dd") + ";NAPI/1;CREATE;Vevő, Kft.;100.00;10800.00;EUR;40000.00",
                    File.ReadAllText(ceg + "szamla/" + ho + "szamlak_" + nav.Tax + "_" + nap.ToString("yyyyMMdd") + ".csv"));
                // The log text counts one queried day and ends with the tax number.
                Assert.Equal("1 nap számláinak lekérdezése a NAV-tól megtörtént. (" + nav.Tax + ")", File.ReadAllText(Directory.GetFiles(ceg + "jtett", "nkv_*.nkg")[0]));
                Assert.Single(Directory.GetFiles(ceg + "jtett", "nkv_*.nkd"));
                Assert.True(File.Exists(ceg + "klxml/" + ho + "NAPI_1.xml"));
                // After the run, voltma_lekercsv reports true for this tax number.
                Assert.True(program.voltma_lekercsv(nav.Tax));
            }
            finally
            {
                ((System.Timers.Timer)t.GetField("aTimer", B).GetValue(null)).Enabled = false;
            }
        }

        [Fact]
        public void TSzamla_leker_runs_again_after_a_run_whose_result_log_cannot_be_written()
        {
            string root = nav.Root + "naplohiba/";
            Form1 program = Program(root);
            string ceg = Ceg(root);
            // AutInvQuery is switched on for this program.
            program.AutInvQuery = true;
            program.EngedelyezettAdoszamok.Add(nav.Tax);
            // For the next two minutes a folder stands where the run's result log goes.
            DateTime most = DateTime.Now;
            // Makes 120 folders, one per second for two minutes, each named as the run's result
            // log would be through program.idobelyeg. Whichever second the run finishes in,
            // writing its .nkg log file then fails.
            for (int i = 0; i < 120; i++)
                Directory.CreateDirectory(ceg + "jtett/nkv_" + nav.Tax + "_" + program.idobelyeg(most.AddSeconds(i)) + ".nkg");
            Type t = typeof(Form1).Assembly.GetType("galrarel.TSzamla_leker");
            Activator.CreateInstance(t, program, "RID", nav.Api, root, new DSNaplo.dtMonitorDataTable());
            // aTimer is a static field, so it is read with a null instance and is shared with any
            // other TSzamla_leker.
            System.Timers.Timer idozito = (System.Timers.Timer)t.GetField("aTimer", B).GetValue(null);
            try
            {
                // The run has set the half-hour interval; its timer runs again.
                Var(() => idozito.Interval == 1800000 && idozito.Enabled);
                // An nkg_*.nkg log ending " nap lekérve." is still written, while no nkv_*.nkd
                // file appears.
                Assert.Contains(Directory.GetFiles(ceg + "jtett", "nkg_*.nkg"), f => File.ReadAllText(f).EndsWith(" nap lekérve."));
                Assert.Empty(Directory.GetFiles(ceg + "jtett", "nkv_*.nkd"));
            }
            finally
            {
                // The shared static timer is stopped, so it does not run into later tests.
                idozito.Enabled = false;
            }
        }

        // Adatok helyreállítása over a company whose jtett folder of today holds the XML sent as
        // INV/3; q is the stand-in's record of that invoice.
        MonitorRecover Helyreallito(string root, DateTime kezdet, out CQInvoiceData q)
        {
            Form1 program = Program(root);
            File.WriteAllText(root + "noemail", "");
            // The XML goes into today's jtett/yyyy/MM/dd folder of the company, which is where
            // MonitorRecover looks.
            string nap = Ceg(root) + "jtett/" + DateTime.Now.ToString("yyyy/MM/dd") + "/";
            Directory.CreateDirectory(nap);
            // The XML comment carries softwareName and cegkod, which come back as softname "Teszt"
            // and cegkod "C1" in the restored row.
            File.WriteAllText(nap + "inv3_1.xml", "<InvoiceData xmlns=\"http://schemas.nav.gov.hu/OSA/3.0/data\"><!--softwareName:Teszt;cegkod:C1-->" +
                "<invoiceNumber>INV/3</invoiceNumber><invoiceIssueDate>2024-03-05</invoiceIssueDate></InvoiceData>");
            q = new CQInvoiceData(null, "RID", nav.Tax, nav.Login, nav.Password, nav.SignKey, "INV/3", nav.Api);
            // The query runs against the fixture first, so q.trid and q.index hold the values the
            // restored row is expected to carry.
            q.indit(false);
            MonitorRecover m = new MonitorRecover(program, root);
            m.Show();
            ((DateTimePicker)C(m, "dtpStart")).Value = kezdet;
            return m;
        }

        /// <summary>
        /// Writes a one-row monitor table together with its schema, so ReadXml restores the column
        /// types as well.
        /// </summary>
        static void Sor(string fajl, params string[] ertekek)
        {
            DSNaplo.dtMonitorDataTable t = new DSNaplo.dtMonitorDataTable();
            Form1Tests.Sor(t, ertekek);
            t.WriteXml(fajl, XmlWriteMode.WriteSchema);
        }

        [Fact]
        public void MonitorRecover_rebuilds_a_removed_row_Mentes_saves_it_and_the_running_program_keeps_it()
        {
            string root = nav.Root + "vissza/";
            MonitorRecover m = Helyreallito(root, DateTime.Now, out CQInvoiceData q);
            // monitor.xml holds only INV/1 at the start.
            Sor(root + "monitor.xml", "adoszam=" + nav.Tax, "szamla=INV/1");
            // The running program's table, as its start read monitor.xml.
            DSNaplo.dtMonitorDataTable fut = Form1Tests.Monitor((Form1)typeof(MonitorRecover).GetField("FoSender", B).GetValue(m));
            // fut is the program's own table, filled from monitor.xml as at start-up.
            fut.ReadXml(root + "monitor.xml");
            // Over every company (MIND), one whose nav.ini holds a short tax value is passed over.
            Directory.CreateDirectory(root + "11");
            // This company's tax value has only four digits.
            File.WriteAllLines(root + "11/nav.ini", new[] { "[connection]", "tax=1122" });
            C(m, "cbAdoszam").Text = "MIND";
            ((Button)C(m, "button1")).PerformClick();
            // button1 is enabled again when the rebuild ends; the wait is up to 30 s.
            Var(() => C(m, "button1").Enabled, 30);
            // One row is restored: INV/3 from the jtett XML. INV/1 is already present.
            Assert.Equal("1", C(m, "textRecoverNumber").Text);
            Assert.Contains(((ListBox)C(m, "listBox1")).Items.Cast<string>(), s => s.StartsWith(nav.Tax + " INV/3 CREATE 2024.03.05 " + q.trid + " DONE a számla helyreállítva"));

            Form1.monitorxmlok = true;
            ((Button)C(m, "button2")).PerformClick();
            DSNaplo.dtMonitorDataTable mentett = new DSNaplo.dtMonitorDataTable();
            mentett.ReadXml(root + "monitor.xml");
            DataRow uj = mentett.Select("szamla='INV/3'").Single();
            // The restored row takes the transaction number and index from the query and the
            // software name, company code and file name from the XML, with rid "-", kuldes "OK"
            // and status "DONE".
            Assert.Equal(new object[] { nav.Tax, q.trid, q.index, "CREATE", "DONE", "-", "OK", "Teszt", "C1", "inv3_1.xml" },
                new[] { "adoszam", "trszam", "tetel", "operation", "status", "rid", "kuldes", "softname", "cegkod", "xmlfile" }.Select(c => uj[c]));
            Assert.Single(mentett.Select("szamla='INV/1'"));
            // Saving leaves exactly one monitorm*.xml copy in the LOG folder.
            Assert.Single(Directory.GetFiles(root + "LOG", "monitorm*.xml"));
            // The window closes itself after a successful save.
            Assert.True(m.IsDisposed);

            // A row the running program adds after that is saved with the restored one at Kilépés.
            Form1Tests.Sor(fut, "adoszam=" + nav.Tax, "szamla=INV/4");
            // monitor_mentese is static, so it is called with a null instance, as at Kilépés.
            Form1Tests.M(null, "monitor_mentese", false);
            mentett.Clear();
            mentett.ReadXml(root + "monitor.xml");
            Assert.Equal(new[] { "INV/1", "INV/3", "INV/4" }, mentett.Rows.Cast<DataRow>().Select(r => r["szamla"].ToString()).OrderBy(s => s));
        }

        [Fact]
        public void MonitorRecover_reads_the_start_months_archive_and_restores_no_row_it_holds()
        {
            string root = nav.Root + "archiv/";
            // The last moment of the previous month: later than today a month ago, on any day.
            DateTime kezdet = DateTime.Now.Date.AddDays(1 - DateTime.Now.Day).AddTicks(-1);
            MonitorRecover m = Helyreallito(root, kezdet, out CQInvoiceData q);
            // The archive for the start month already holds INV/3 with the same transaction number
            // and index, so INV/3 counts as present.
            Sor(root + "monitor_" + kezdet.ToString("yyyyMM") + ".xml", "adoszam=" + nav.Tax, "szamla=INV/3", "trszam=" + q.trid, "tetel=" + q.index);
            ((Button)C(m, "button1")).PerformClick();
            Var(() => C(m, "button1").Enabled, 30);
            Assert.Equal("0", C(m, "textRecoverNumber").Text);
            // The only dialog shown is the message that nothing needs restoring.
            Assert.Equal(new[] { "Nincs helyreállítandó adat!" }, dobozok);
            m.Close();
        }
    }
}
