/*
 * Tests Form1 through reflection, so private fields and methods can be reached by name as well as
 * public ones. F reads a field, S sets one and M invokes a method; each uses a null object for
 * static members. UjForm gives each test a temporary folder and points the form's paths at it. Sor
 * fills DataTable rows before a method is called, and the tests then check files written to disk
 * or the resulting table contents. The base class snapshots the shared static state before a test
 * and puts it back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using Xunit;

namespace galrarel.Tests
{
    // Base of the test classes that set Form1's static fields: regPath, monitorxmlok, aTimer and
    // Kilep are put back when each test ends, so no result depends on the order of the tests.
    public abstract class Form1Statikusok : IDisposable
    {
        static readonly string[] nevek = { "regPath", "monitorxmlok", "aTimer", "Kilep" };
        /// <summary>
        /// This is an instance initializer, so it runs when each test's class instance is built,
        /// before the test body. That captures the values the test may overwrite.
        /// </summary>
        readonly object[] ertekek = nevek.Select(n => Form1Tests.F(null, n)).ToArray();

        /// <summary>
        /// Walks the names by index so each name is paired with the value captured for it.
        /// </summary>
        public virtual void Dispose()
        {
            for (int i = 0; i < nevek.Length; i++)
                Form1Tests.S(null, nevek[i], ertekek[i]);
        }
    }

    public class Form1Tests : Form1Statikusok
    {
        /// <summary>
        /// Without NonPublic and Static, GetField and GetMethod would not find private or static
        /// members. A misspelt name then returns null, and the next call throws
        /// NullReferenceException.
        /// </summary>
        const BindingFlags B = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        internal static object F(object o, string nev) => typeof(Form1).GetField(nev, B).GetValue(o);
        internal static void S(object o, string nev, object v) => typeof(Form1).GetField(nev, B).SetValue(o, v);
        /// <summary>
        /// Exceptions thrown inside the invoked method arrive wrapped in TargetInvocationException.
        /// </summary>
        internal static object M(object o, string nev, params object[] a) => typeof(Form1).GetMethod(nev, B).Invoke(o, a);

        // An automatic-mode Form1 (no dialogs) whose invoice root and program folder are a new
        // temporary folder.
        internal static Form1 UjForm(out string root)
        {
            // The trailing slash is kept because callers build paths by plain string
            // concatenation, as in root + "tmp".
            root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "/";
            Directory.CreateDirectory(root + "tmp");
            Form1 f = new Form1("A");
            // mpath gets the folder without its trailing slash, while mszamlaxml_path keeps it.
            S(f, "mpath", root.TrimEnd('/'));
            Form1.mszamlaxml_path = root;
            return f;
        }

        internal static DSNaplo.dtMonitorDataTable Monitor(Form1 f) => ((DSNaplo)F(f, "dsNaplo1")).dtMonitor;

        internal static void Sor(DataTable t, params string[] ertekek)
        {
            DataRow r = t.NewRow();
            foreach (string e in ertekek)
                r[e.Substring(0, e.IndexOf('='))] = e.Substring(e.IndexOf('=') + 1);
            t.Rows.Add(r);
        }

        [Fact]
        public void naploba_ir_writes_records_FLeker_reads_and_naplobol_olvas_reloads_them_per_list()
        {
            Form1 f = UjForm(out string root);
            S(null, "mtax", "12345678");
            Form1.naploba_ir("F", "TOKEN", new[] { "Token kérés", "rendben" });
            Form1.naploba_ir("L", "TR1", new[] { "SZLA-1 DONE" });
            // The log file name uses the current month, so records go to a file per month.
            string naplo = root + "galrarel_" + DateTime.Now.ToString("yyyyMM") + ".txt";
            string[] sorok = File.ReadAllLines(naplo);
            Assert.Matches(@"^\d{4}\.\d\d\.\d\d \d\d:\d\d:\d\d - F - TOKEN - 12345678$", sorok[0]);
            // The lines of each record are indented by two spaces under its header. That puts the
            // L header at index 3.
            Assert.Equal(new[] { "  Token kérés", "  rendben" }, sorok.Skip(1).Take(2));
            Assert.Matches(@"^\d{4}\.\d\d\.\d\d \d\d:\d\d:\d\d - L - TR1 - 12345678$", sorok[3]);

            M(f, "naplobol_olvas", naplo);
            // The F record, a header plus two lines, goes to lbFeladasok, and the L record goes to
            // lbStatusok.
            Assert.Equal(sorok.Take(3), ((ListBox)F(f, "lbFeladasok")).Items.Cast<string>());
            Assert.Equal(sorok.Skip(3), ((ListBox)F(f, "lbStatusok")).Items.Cast<string>());
        }

        [Fact]
        public void monitor_archivalas_moves_only_final_rows_of_earlier_months()
        {
            Form1 f = UjForm(out string root);
            Form1.monitorxmlok = true;
            DSNaplo.dtMonitorDataTable t = Monitor(f);
            string elozo = DateTime.Now.AddMonths(-1).ToString("yyyy.MM") + ".15 10:00";
            string archfile = root + "monitor_" + DateTime.Now.AddMonths(-1).ToString("yyyyMM") + ".xml";
            DSNaplo.dtMonitorDataTable regi = new DSNaplo.dtMonitorDataTable();
            Sor(regi, "szamla=R0", "datum=" + elozo, "trszam=T0", "status=DONE");
            // An archive for the previous month already exists. The assertion shows the moved rows
            // are appended after its row R0.
            regi.WriteXml(archfile, XmlWriteMode.WriteSchema);
            Sor(t, "szamla=A1", "datum=" + elozo, "trszam=T1", "status=DONE");
            Sor(t, "szamla=A2", "datum=" + elozo, "trszam=T2", "status=PROCESSING");
            Sor(t, "szamla=A3", "datum=" + elozo, "kuldes=HIBA");
            Sor(t, "szamla=A4", "datum=" + DateTime.Now.ToString("yyyy.MM.dd HH:mm"), "trszam=T4", "status=DONE");

            M(null, "monitor_archivalas");

            // A1 is DONE and A3 has kuldes=HIBA, so both leave. A2 is still PROCESSING and A4 is
            // from this month, so both stay.
            Assert.Equal(new[] { "A2", "A4" }, t.Rows.Cast<DataRow>().Select(r => r["szamla"].ToString()));
            DSNaplo.dtMonitorDataTable arch = new DSNaplo.dtMonitorDataTable();
            arch.ReadXml(archfile);
            Assert.Equal(new[] { "R0", "A1", "A3" }, arch.Rows.Cast<DataRow>().Select(r => r["szamla"].ToString()));
            DSNaplo.dtMonitorDataTable mentett = new DSNaplo.dtMonitorDataTable();
            mentett.ReadXml(root + "monitor.xml");
            Assert.Equal(2, mentett.Rows.Count);
            // The remaining two rows are saved to monitor.xml, and no copy is left in tmp.
            Assert.False(File.Exists(root + "tmp/monitor.xml"));
        }

        /// <summary>
        /// The plain text is '|'-separated fields with the start date in the middle, formatted by
        /// DateTime's default ToString.
        /// </summary>
        internal static string Demo(DateTime kezdete) => CipherUtility.Encrypt<AesManaged>("adoszam|12345678241|" + kezdete + "|Példa Kft.|a@company.example", "ENCRYPTION_PASSWORD", "salt");

        [Fact]
        public void reg_ellenor_permits_only_a_running_demo_without_registration()
        {
            Form1 f = UjForm(out string root);
            Form1.regPath = root.TrimEnd('/');
            f.RTermekID = "GEP1";
            f.RFoAdoszam = "12345678241";
            f.RFoVerzio = "3.0";
            f.TelepitesIdeje = DateTime.Now.AddDays(-40);
            IniFile reg = new IniFile(root + "dnreg.ini");
            reg.IniWriteValue("REGISTRY", "ID", "nem-ervenyes-kod");

            M(f, "reg_ellenor", "LOAD");
            Assert.False(f.engedelyezve);
            Assert.False(f.licensz);
            Assert.Equal("nincs regisztrálva", f.nincsengedely_oka);
            // With the install 40 days ago and no valid demo record, the result is -10, which is
            // 30 minus 40.
            Assert.Equal(-10, f.demonap);

            reg.IniWriteValue("REGISTRY", "default", Demo(DateTime.Now.Date.AddDays(-10)));
            M(f, "reg_ellenor", "LOAD");
            Assert.True(f.engedelyezve);
            // A demo started 10 days ago gives 30 - 10 = 20 days left, and that is permitted.
            Assert.Equal(20, f.demonap);

            reg.IniWriteValue("REGISTRY", "default", Demo(DateTime.Now.Date.AddDays(-30)));
            M(f, "reg_ellenor", "LOAD");
            Assert.False(f.engedelyezve);
            Assert.False(f.licensz);
            // A demo started 30 days ago leaves 0 days, so access is refused as expired.
            Assert.Equal("lejárt a 30 napos DEMO", f.nincsengedely_oka);
        }

        [Fact]
        public void utolso5_bekerese_gives_the_five_newest_dates_of_the_tax_number()
        {
            Form1 f = UjForm(out _);
            // The days are added out of order to show that the result is sorted newest first.
            foreach (int nap in new[] { 3, 7, 1, 5, 2, 6, 4 })
                Sor(Monitor(f), "adoszam=12345678", "datum=2024.03.0" + nap + " 10:00");
            // This row is newer than all the others but belongs to another tax number, so it must
            // not appear.
            Sor(Monitor(f), "adoszam=87654321", "datum=2024.03.09 10:00");
            Assert.Equal("2024.03.07 10:00,2024.03.06 10:00,2024.03.05 10:00,2024.03.04 10:00,2024.03.03 10:00", Form1.utolso5_bekerese("12345678"));
            // A tax number with no rows gives an empty string.
            Assert.Equal("", Form1.utolso5_bekerese("11111111"));
        }

        [Fact]
        public void nav2016_check_marks_online_format_foreign_namespace_and_unreadable_files()
        {
            string d = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "/";
            Directory.CreateDirectory(d);
            File.WriteAllText(d + "a.xml", "<InvoiceData xmlns=\"http://schemas.nav.gov.hu/OSA/3.0/data\"/>");
            File.WriteAllText(d + "b.xml", "<szamlak><szamla/></szamlak>");
            File.WriteAllText(d + "c.xml", "<szamlak xmlns=\"http://schemas.nav.gov.hu/2013/szamla\"><szamla/></szamlak>");
            File.WriteAllText(d + "d.xml", "<szamlak><szamla>");
            // Each file gets its own list, so h[i] holds only the messages for file i.
            List<string>[] h = new[] { "a", "b", "c", "d" }.Select(n => { var l = new List<string>(); M(null, "nav2016_check", d + n + ".xml", l); return l; }).ToArray();
            Assert.Equal(new[] { "NAV2018XML" }, h[0]);
            Assert.Equal(new[] { "ROOTXMLNS" }, h[1]);
            // The 2013 namespace is the accepted format, so no message is added.
            Assert.Empty(h[2]);
            Assert.Single(h[3]);
            Assert.StartsWith("Az XML nem olvasható", h[3][0]);
        }

        [Fact]
        public void voltma_lekercsv_is_true_only_after_a_query_today_without_error()
        {
            Form1 f = UjForm(out string root);
            // The company's rootpath holds a jtett folder of .nkg query logs named nkv_<tax
            // number>_<yyyyMMddHHmmss>.nkg.
            f.RCegek.Add(new Company { adoszam = "12345678", rootpath = root + "12345678/" });
            Directory.CreateDirectory(root + "12345678/jtett");
            string ma = DateTime.Now.ToString("yyyyMMdd");
            Assert.False(f.voltma_lekercsv("12345678"));
            File.WriteAllText(root + "12345678/jtett/nkv_12345678_" + ma + "080000.nkg", "HIBA : time-out");
            // A log from today that contains HIBA does not count as a query.
            Assert.False(f.voltma_lekercsv("12345678"));
            File.WriteAllText(root + "12345678/jtett/nkv_12345678_" + ma + "083000.nkg", "2 nap számláinak lekérdezése a NAV-tól megtörtént. (12345678)");
            // Once a successful log from today exists, the result is true.
            Assert.True(f.voltma_lekercsv("12345678"));
        }
    }
}
