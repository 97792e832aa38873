/*
 * Tests invoice reporting against the NAV service that NavStubFixture runs. One test starts the
 * built program twice in mode A with a prepared HOME and checks monitor.xml, the jtett copies and
 * the log. The other tests build an in-process Form1 through Ceg, put files into the jtendo queue
 * with Sorba, and call the private Read_jtendo, offxml2online and GetSzamla_statuszok through the
 * reflection helpers of Form1Tests. Form1 keeps its company data in static fields, so Ceg resets
 * them for every test. Lekerdez ages the monitor rows so the status poll takes them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace galrarel.Tests
{
    /// <summary>
    /// Reporting invoices: the automatic run (mode A) as a process of the built program, then
    /// Read_jtendo, Szamlakat_bekuld and GetSzamla_statuszok in-process, all against the NAV
    /// stand-in of NavStubFixture (which holds INV/1 to INV/4 of its first user).
    /// </summary>
    public class SubmissionTests : Form1Statikusok, IClassFixture<NavStubFixture>
    {
        /// <summary>
        /// The class fixture is shared by every test of the class. It provides the tax number,
        /// login, keys and API address used to build nav.ini and Company objects.
        /// </summary>
        readonly NavStubFixture nav;

        public SubmissionTests(NavStubFixture f)
        {
            nav = f;
        }

        /// <summary>
        /// This comment is put right after the root element of every generated file; it carries the
        /// software id, name and main version in comment form, not as elements.
        /// </summary>
        const string Szoftver = "<!--softwareId:TESZT001;softwareName:Teszt szamlazo;softwareMainVersion:1.0-->";

        // A legacy (2013) invoice of the stand-in's first user; kisadozo and idoszakos set both flags.
        static string RegiSzamla(string szam, bool jelzok) =>
            "<szamla><fejlec>" + (jelzok ? "<!--<idoszakos_elszam>true</idoszakos_elszam>-->" : "") + "<szlasorszam>" + szam +
            "</szlasorszam><szlatipus>1</szlatipus><szladatum>2026-12-10</szladatum><teljdatum>2026-12-10</teljdatum></fejlec>" +
            "<szamlakibocsato><adoszam>12345678-2-41</adoszam><nev>Példa Kft.</nev>" + (jelzok ? "<kisadozo>TRUE</kisadozo>" : "") +
            "<cim><iranyitoszam>1011</iranyitoszam><telepules>Budapest</telepules></cim></szamlakibocsato><vevo><adoszam>11223344-2-02</adoszam>" +
            "<nev>Vevő Zrt.</nev></vevo><termek_szolgaltatas_tetelek><!--<tetelsorszam>1</tetelsorszam>--><termeknev>Áru</termeknev><menny>1</menny>" +
            "<mertekegys>db</mertekegys><nettoegysar>1000</nettoegysar><nettoar>1000</nettoar><adokulcs>27</adokulcs><adoertek>270</adoertek>" +
            "<bruttoar>1270</bruttoar></termek_szolgaltatas_tetelek><osszesites><afarovat><nettoar>1000</nettoar><adokulcs>27</adokulcs>" +
            "<adoertek>270</adoertek><bruttoar>1270</bruttoar></afarovat><vegosszeg><nettoarossz>1000</nettoarossz><afaertekossz>270</afaertekossz>" +
            "<bruttoarossz>1270</bruttoarossz></vegosszeg></osszesites></szamla>";

        // A queue file (v3 InvoiceData); eredeti makes it a MODIFY of that invoice.
        static string Szamla(string szam, string szallito, string eredeti = null, bool mesterNelkul = false) =>
            "<InvoiceData xmlns=\"http://schemas.nav.gov.hu/OSA/3.0/data\" xmlns:base=\"http://schemas.nav.gov.hu/OSA/3.0/base\">" + Szoftver +
            "<invoiceNumber>" + szam + "</invoiceNumber><invoiceIssueDate>2026-12-10</invoiceIssueDate><invoiceMain><invoice>" +
            (eredeti == null ? "" : "<invoiceReference><originalInvoiceNumber>" + eredeti + "</originalInvoiceNumber><modifyWithoutMaster>" +
                (mesterNelkul ? "true" : "false") + "</modifyWithoutMaster><modificationIndex>1</modificationIndex></invoiceReference>") +
            "<invoiceHead><supplierInfo><supplierTaxNumber><base:taxpayerId>" + szallito +
            "</base:taxpayerId></supplierTaxNumber></supplierInfo></invoiceHead></invoice></invoiceMain></InvoiceData>";

        /// <summary>
        /// nav.ini content for the fixture's user: the tax number gets the "-2-41" suffix, and the
        /// password and both keys are encrypted with StringCipher under the same key string the
        /// start test uses.
        /// </summary>
        string[] NavIni() => new[] { "[connection]", "tax=" + nav.Tax + "-2-41", "name=Példa Kft.", "email=a@company.example", "user=" + nav.Login,
            "password=" + StringCipher.Encrypt(nav.Password, "CIPHER_KEY_PLACEHOLDER"), "signkey=" + StringCipher.Encrypt(nav.SignKey, "CIPHER_KEY_PLACEHOLDER"),
            "exchangekey=" + StringCipher.Encrypt(nav.ExchangeKey, "CIPHER_KEY_PLACEHOLDER") };

        /// <summary>
        /// Reads the monitor.xml that the process saved into a fresh typed table, so the assertions
        /// see the file on disk and not any in-memory state.
        /// </summary>
        static DSNaplo.dtMonitorDataTable MonitorXml(string root)
        {
            DSNaplo.dtMonitorDataTable t = new DSNaplo.dtMonitorDataTable();
            t.ReadXml(root + "monitor.xml");
            return t;
        }

        /// <summary>
        /// Builds a DataTable filter with the number in quotes; Sorok(t, "E2E-1") selects with
        /// szamla='E2E-1'.
        /// </summary>
        static DataRow[] Sorok(DataTable t, string szamla) => t.Select("szamla='" + szamla + "'");

        // Two runs of "galrarel.exe A" as a scheduler starts them: the first converts the legacy
        // file and sends both invoices, the second (once the rows are old enough to poll) polls
        // them to DONE. The second invoice does not inherit the first one's flags.
        [Fact]
        public void A_mod_ket_futasa_a_regi_szamlakat_elkuldi_es_DONE_sorig_viszi()
        {
            string repo = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SubmissionTests).Assembly.Location), "../../../../.."));
            string tmp = Path.Combine(Path.GetTempPath(), "galrarel_a_" + Guid.NewGuid().ToString("N"));
            // The company folder is named after the tax number under the invoice root, and both
            // legacy and queue folders live inside it.
            string root = tmp + "/szamla/", ceg = root + nav.Tax + "/";
            string dnreg = "/usr/share/galrarel/dnreg.ini";
            string dnregMentes = File.Exists(dnreg) ? File.ReadAllText(dnreg) : null;
            try
            {
                Directory.CreateDirectory(ceg + "nav2016");
                File.WriteAllLines(ceg + "nav.ini", NavIni());
                // The legacy file holds two invoices. Only E2E-1 has the periodical-settlement
                // comment and the kisadozo element, which the checks on the second converted file
                // rely on.
                File.WriteAllText(ceg + "nav2016/e2e.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><szamlak xmlns=\"http://schemas.nav.gov.hu/2013/szamla\">" +
                    Szoftver + RegiSzamla("E2E-1", true) + RegiSzamla("E2E-2", false) + "</szamlak>");
                if (File.Exists(dnreg)) File.Delete(dnreg);
                Process.Start(new ProcessStartInfo("bash", "stubs/install.sh " + root) { WorkingDirectory = repo, UseShellExecute = false }).WaitForExit();
                // A demo registration dated today is written only after install.sh has run.
                new IniFile(dnreg).IniWriteValue("REGISTRY", "default", Form1Tests.Demo(DateTime.Now.Date));
                Directory.CreateDirectory(tmp + "/.config/galrarel/ini");
                IniFile ini = new IniFile(tmp + "/.config/galrarel/ini/galrarel.ini");
                foreach (string kv in new[] { "teszt=1", "tesztinterfesz=" + nav.Api, "tcpszerver=127.0.0.1", "ftpszerver=ftp://127.0.0.1", "confreq=2", "invoicepath=" + root })
                    ini.IniWriteValue("param", kv.Substring(0, kv.IndexOf('=')), kv.Substring(kv.IndexOf('=') + 1));
                File.WriteAllText(tmp + "/.config/galrarel/noemail", "");

                // First run: the legacy file is converted, and both invoices are sent and get
                // transaction numbers, but no status yet.
                Futtat(tmp);
                DataRow[] sor = Sorok(MonitorXml(root), "E2E-1");
                Assert.Single(sor);
                Assert.Equal("OK", sor[0]["kuldes"]);
                Assert.NotEqual("", sor[0]["trszam"].ToString());
                Assert.Equal("", sor[0]["status"].ToString());
                // Sent queue files are moved into a dated jtett/yyyy/MM/dd folder. The converted
                // copies are named after the source file plus the invoice's index, here e2e_1.xml
                // and e2e_2.xml.
                string jtett = ceg + "jtett/" + DateTime.Now.ToString("yyyy/MM/dd") + "/";
                Assert.Contains("<smallBusinessIndicator>true<", File.ReadAllText(jtett + "e2e_1.xml"));
                string masodik = File.ReadAllText(jtett + "e2e_2.xml");
                Assert.Contains("<periodicalSettlement>false<", masodik);
                Assert.Contains("<smallBusinessIndicator>false<", masodik);

                // Rows are polled once their minute-precision datum is 15 s in the past.
                TimeSpan var = DateTime.ParseExact(sor[0]["datum"].ToString(), "yyyy.MM.dd HH:mm", CultureInfo.InvariantCulture).AddSeconds(77) - DateTime.Now;
                if (var > TimeSpan.Zero) Thread.Sleep(var);
                // Second run: the poll takes both rows, and their statuses are saved to
                // monitor.xml and written to the monthly log as number(STATUS).
                Futtat(tmp);
                DSNaplo.dtMonitorDataTable t = MonitorXml(root);
                Assert.Equal("DONE", Sorok(t, "E2E-1").Single()["status"]);
                Assert.Equal("DONE", Sorok(t, "E2E-2").Single()["status"]);
                Assert.Contains("E2E-1(DONE)", File.ReadAllText(root + "galrarel_" + DateTime.Now.ToString("yyyyMM") + ".txt"));
            }
            finally
            {
                // Puts the shared registration file back in the state it had before the test.
                if (dnregMentes != null) File.WriteAllText(dnreg, dnregMentes); else File.Delete(dnreg);
                Directory.Delete(tmp, true);
            }
        }

        /// <summary>
        /// Starts the built program under mono in mode A with the given HOME and waits up to 180 s.
        /// A process that does not exit is killed before the assertion fails, so it does not
        /// outlive the test.
        /// </summary>
        static void Futtat(string home)
        {
            string exe = typeof(Form1).Assembly.Location;
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" A") { WorkingDirectory = Path.GetDirectoryName(exe), UseShellExecute = false };
            psi.EnvironmentVariables["HOME"] = home;
            psi.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
            Process p = Process.Start(psi);
            bool kilepett = p.WaitForExit(180000);
            if (!kilepett) p.Kill();
            Assert.True(kilepett, "galrarel.exe A did not exit");
        }

        // An in-process company of the stand-in's first user, with an empty queue; mode A.
        Form1 Ceg(out Company c, out string ceg)
        {
            // Reading Handle makes WinForms create the form's window handle before any method is
            // called on the form.
            Form1 f = Form1Tests.UjForm(out string root);
            IntPtr h = f.Handle;
            ceg = root + nav.Tax + "/";
            Directory.CreateDirectory(ceg + "jtendo");
            c = new Company { adoszam = nav.Tax, user = nav.Login, password = nav.Password, signkey = nav.SignKey, exchangekey = nav.ExchangeKey, rootpath = ceg, CompanyName = "Példa Kft.", email = "a@company.example" };
            f.RFoInterfesz = nav.Api;
            f.RProxy = "";
            f.InditasIdeje = DateTime.Now;
            // 87654321 is allowed as well, so the rejection test's supplier gets past this list
            // and its invoice reaches the NAV service.
            f.EngedelyezettAdoszamok.AddRange(new[] { nav.Tax, "87654321" });
            // Form1Tests.S with a null target sets Form1's static fields; these hold the current
            // company's path, tax number, name, mails and NAV credentials.
            foreach (var kv in new Dictionary<string, string> { { "mrootpath", ceg }, { "mtax", nav.Tax }, { "mCsopTax", "" }, { "mTaxName", "Példa Kft." },
                { "mEmail", "a@company.example" }, { "mSupportEmail", "" }, { "muser", nav.Login }, { "mpassword", nav.Password }, { "msignkey", nav.SignKey },
                { "mexchangekey", nav.ExchangeKey } })
                Form1Tests.S(null, kv.Key, kv.Value);
            ((List<string>)Form1Tests.F(null, "feladasraVaroModifySzamlak")).Clear();
            // The status request template that Form1_Load loads.
            System.Xml.XmlDocument keres = new System.Xml.XmlDocument();
            using (StreamReader sr = new StreamReader(typeof(Form1).Assembly.GetManifestResourceStream("galrarel.lekerszamlastatus.xml")))
                keres.LoadXml(sr.ReadToEnd());
            // The status request template is read from the assembly's embedded
            // galrarel.lekerszamlastatus.xml, as Form1_Load would load it.
            Form1Tests.S(null, "RequestDocument", keres);
            // These statics also persist between tests: the batch size, the request id prefix and
            // the error and exit flags are reset to known values.
            Form1.mTranzakcioMaxInvoice = 100;
            Form1.mRIDPrefix = "RID";
            Form1.RHibasJelent = false;
            Form1.Kilep = false;
            return f;
        }

        /// <summary>
        /// Writes a queue file and sets its write time perc minutes from now. The tests give -3, -2
        /// and -1 to the files in the order they expect them handled, for example SUB-1 before
        /// INV/1.
        /// </summary>
        static void Sorba(string ceg, string nev, string xml, int perc)
        {
            File.WriteAllText(ceg + "jtendo/" + nev, xml);
            File.SetLastWriteTime(ceg + "jtendo/" + nev, DateTime.Now.AddMinutes(perc));
        }

        // The status poll takes rows whose datum is at least 15 s old: here they are made older.
        static void Lekerdez(Form1 f, Company c)
        {
            // Every row's datum is set five minutes back, well past the 15 s age, so one poll
            // takes all rows.
            foreach (DataRow r in Form1Tests.Monitor(f).Rows)
                r["datum"] = DateTime.Now.AddMinutes(-5).ToString("yyyy.MM.dd HH:mm");
            Form1Tests.M(null, "GetSzamla_statuszok", c);
            // Kilep is set back to false after the poll so later calls in the same test start with
            // it cleared.
            Form1.Kilep = false;
        }

        /// <summary>
        /// The monthly log galrarel_yyyyMM.txt is read from the invoice root in mszamlaxml_path.
        /// </summary>
        static string Naplo() => File.ReadAllText(Form1.mszamlaxml_path + "galrarel_" + DateTime.Now.ToString("yyyyMM") + ".txt");

        // An invoice and an annulment waiting together go out in their own requests
        // (manageInvoice, manageAnnulment) and reach their final statuses.
        [Fact]
        public void Read_jtendo_szamla_es_ervenytelenites_kulon_keresben_megy()
        {
            Form1 f = Ceg(out Company c, out string ceg);
            Sorba(ceg, "uj.xml", Szamla("SUB-1", nav.Tax), -2);
            Sorba(ceg, "ann.xml", "<InvoiceAnnulment xmlns=\"http://schemas.nav.gov.hu/OSA/3.0/data\">" + Szoftver + "<annulmentReference>INV/1</annulmentReference>" +
                "<annulmentTimestamp>2026-12-13T10:00:00.000Z</annulmentTimestamp><annulmentCode>ERRATIC_DATA</annulmentCode><annulmentReason>Hibás adat</annulmentReason></InvoiceAnnulment>", -1);
            // One Read_jtendo call sends both queue files.
            Form1Tests.M(null, "Read_jtendo", c);

            DataRow[] sorok = Form1Tests.Monitor(f).Select("kuldes='OK'");
            // The annulment's row is keyed by the invoice it references, INV/1, with operation
            // ANNUL.
            Assert.Equal(new[] { "SUB-1/CREATE", "INV/1/ANNUL" }, sorok.Select(r => r["szamla"] + "/" + r["operation"]));
            // Different transaction numbers show the invoice and the annulment went out in
            // separate requests.
            Assert.NotEqual(sorok[0]["trszam"], sorok[1]["trszam"]);
            Assert.Empty(Directory.GetFiles(ceg + "jtendo"));
            Lekerdez(f, c);
            // sorok holds the same DataRow objects, so after the poll their new statuses can be
            // read from them directly.
            Assert.Equal(new[] { "DONE", "DONE_INFO" }, sorok.Select(r => r["status"].ToString()));
        }

        // An invoice the stand-in rejects (supplier is another company, not the user's) becomes
        // ABORTED with its error file in hiba/ and the mail's copy in DVEMAIL/.
        [Fact]
        public void Elutasitott_szamla_ABORTED_hibafajllal_es_levelmasolattal()
        {
            Form1 f = Ceg(out Company c, out string ceg);
            // The supplier tax number is not the user's, so the NAV service rejects the invoice
            // after it is sent.
            Sorba(ceg, "mas.xml", Szamla("SUB-R", "87654321"), -1);
            Form1Tests.M(null, "Read_jtendo", c);
            Lekerdez(f, c);

            DataRow sor = Form1Tests.Monitor(f).Select("szamla='SUB-R'").Single();
            Assert.Equal("ABORTED", sor["status"]);
            // The error file named in hfile is read as code page 852 and must contain the
            // rejection code.
            Assert.Contains("INVALID_SUPPLIER_TAX_NUMBER", File.ReadAllText(ceg + "hiba/" + sor["hfile"], System.Text.Encoding.GetEncoding(852)));
            Assert.Contains("SUB-R", File.ReadAllText(Directory.GetFiles(ceg + "DVEMAIL", "ABORTED*.txt").Single()));
        }

        // A MODIFY waits (KÉSŐBB, logged once) while its original is not DONE and goes after it;
        // a MODIFY without master of an invoice the stand-in does not hold ends DONE_WARN.
        [Fact]
        public void MODIFY_var_az_eredetire_es_utana_megy()
        {
            Form1 f = Ceg(out Company c, out string ceg);
            Sorba(ceg, "eredeti.xml", Szamla("SUB-O", nav.Tax), -3);
            Sorba(ceg, "modosito.xml", Szamla("SUB-M", nav.Tax, "SUB-O"), -2);
            Sorba(ceg, "mester.xml", Szamla("SUB-W", nav.Tax, "NINCS-1", true), -1);
            // The second Read_jtendo call shows the MODIFY is still held back and that its KÉSŐBB
            // line is not logged again.
            Form1Tests.M(null, "Read_jtendo", c);
            Form1Tests.M(null, "Read_jtendo", c);
            DSNaplo.dtMonitorDataTable t = Form1Tests.Monitor(f);
            // While SUB-O has no DONE status, SUB-M gets no monitor row and its file stays in the
            // queue.
            Assert.Empty(t.Select("szamla='SUB-M'"));
            Assert.True(File.Exists(ceg + "jtendo/modosito.xml"));
            Assert.Single(Naplo().Split('\n'), l => l.Contains("SUB-M/MODIFY"));

            // After the poll SUB-O is DONE, and the MODIFY without master of the unknown NINCS-1
            // ends DONE_WARN.
            Lekerdez(f, c);
            Assert.Equal("DONE", t.Select("szamla='SUB-O'").Single()["status"]);
            Assert.Equal("DONE_WARN", t.Select("szamla='SUB-W'").Single()["status"]);
            // With its original DONE, this Read_jtendo sends SUB-M and empties the queue.
            Form1Tests.M(null, "Read_jtendo", c);
            Assert.Equal("OK", t.Select("szamla='SUB-M'").Single()["kuldes"]);
            Assert.Empty(Directory.GetFiles(ceg + "jtendo"));
        }

        // A queue file TSzamla cannot read goes to hibas/ with its HIBA log entry; an invoice
        // that is in flight (sent, not final, or with a transaction number not polled yet) is
        // moved to jtett and not sent again.
        [Fact]
        public void Olvashatatlan_fajl_hibasba_kuldes_alatti_jtettbe_ujrakuldes_nelkul()
        {
            Form1 f = Ceg(out Company c, out string ceg);
            // The document is cut off after an opening tag, so TSzamla cannot parse it.
            Sorba(ceg, "rossz.xml", "<InvoiceData xmlns=\"http://schemas.nav.gov.hu/OSA/3.0/data\"><invoiceNumber>R1", -2);
            Sorba(ceg, "inv3.xml", Szamla("INV/3", nav.Tax), -1);
            Sorba(ceg, "inv4.xml", Szamla("INV/4", nav.Tax), -1);
            DataRow r = Form1Tests.Monitor(f).NewRow();
            // INV/3 is sent with a non-final status; INV/4 is sent with a transaction number and
            // no status yet.
            r["szamla"] = "INV/3"; r["adoszam"] = nav.Tax; r["kuldes"] = "OK"; r["trszam"] = "T1"; r["status"] = "PROCESSING";
            Form1Tests.Monitor(f).Rows.Add(r);
            Form1Tests.Sor(Form1Tests.Monitor(f), "szamla=INV/4", "adoszam=" + nav.Tax, "kuldes=OK", "trszam=T2");
            Form1Tests.M(null, "Read_jtendo", c);

            Assert.True(File.Exists(ceg + "hibas/rossz.xml"));
            Assert.Contains("rossz.xml XML hibás!", Naplo());
            Assert.Contains("Áthelyezve a HIBAS mappába!", Naplo());
            Assert.True(File.Exists(ceg + "jtett/" + DateTime.Now.ToString("yyyy/MM/dd") + "/inv3.xml"));
            Assert.True(File.Exists(ceg + "jtett/" + DateTime.Now.ToString("yyyy/MM/dd") + "/inv4.xml"));
            // Only the two prepared rows remain, so neither in-flight invoice got a new row from a
            // resend.
            Assert.Equal(2, Form1Tests.Monitor(f).Rows.Count);
        }

        // Conversion: a supplier's VAT-group member tax number is written in the base namespace;
        // an invoice whose output cannot be saved (a folder stands at its name) is a conversion
        // error with its HIBA row and error file.
        [Fact]
        public void Konvertalas_csoporttag_adoszam_base_nevterben_mentesi_hiba_HIBA_sorral()
        {
            Form1 f = Ceg(out Company c, out string ceg);
            // The legacy folder name is set to nav2016, where the two source files are written.
            f.RRegiXmlPath = "nav2016";
            // The 2013 schema from the assembly's resources is copied to tmp/szamla.xsd under the
            // invoice root before the conversion runs.
            using (Stream xsd = typeof(Form1).Assembly.GetManifestResourceStream("galrarel.23_2014_szamlasema.xsd"))
            using (FileStream ki = File.Create(Form1.mszamlaxml_path + "tmp/szamla.xsd"))
                xsd.CopyTo(ki);
            Directory.CreateDirectory(ceg + "nav2016");
            string fej = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><szamlak xmlns=\"http://schemas.nav.gov.hu/2013/szamla\">" + Szoftver;
            // The member tax number is put in a comment after the supplier name. The check below
            // expects "87654321-2-13" to be split into taxpayerId 87654321, vatCode 2 and
            // countyCode 13.
            File.WriteAllText(ceg + "nav2016/a.xml", fej + RegiSzamla("K-1", false).Replace("<nev>Példa Kft.</nev>",
                "<nev>Példa Kft.</nev><!--<csoptag_adoszam>87654321-2-13</csoptag_adoszam>-->") + "</szamlak>");
            File.WriteAllText(ceg + "nav2016/b.xml", fej + RegiSzamla("K-2", false) + "</szamlak>");
            // A folder named jtendo/b_1.xml stands where b.xml's converted output would be saved,
            // so saving it fails.
            Directory.CreateDirectory(ceg + "jtendo/b_1.xml");
            Form1Tests.M(null, "offxml2online");

            System.Xml.XmlDocument a = new System.Xml.XmlDocument();
            a.Load(ceg + "jtendo/a_1.xml");
            Assert.Equal(new[] { "base:taxpayerId=87654321", "base:vatCode=2", "base:countyCode=13" },
                a.SelectNodes("//*[local-name()='groupMemberTaxNumber']/*").Cast<System.Xml.XmlNode>().Select(n => n.Name + "=" + n.InnerText));
            // The failed conversion is recorded as a HIBA row keyed by the source file name, and
            // its error file starts with that name.
            DataRow hiba = Form1Tests.Monitor(f).Select("xmlfile='b.xml'").Single();
            Assert.Equal("HIBA", hiba["kuldes"]);
            Assert.StartsWith("b.xml", File.ReadAllText(ceg + "hiba/" + hiba["hfile"], System.Text.Encoding.GetEncoding(852)));
        }

        // Status answers the stand-in never gives, served from 127.0.0.1 in the authority's layout:
        // an ABORTED invoice with only INFO business messages (technical errors aborted it) stays
        // ABORTED with its ABORTED notice; an annulment's INFO message without a pointer is passed
        // over and the annulment reaches DONE_INFO with its notice.
        [Fact]
        public void Statusz_ABORTED_csak_INFO_uzenettel_marad_annullalas_pointer_nelkuli_INFO_mellett_DONE_INFO()
        {
            Form1 f = Ceg(out Company c, out string ceg);
            Form1Tests.Sor(Form1Tests.Monitor(f), "adoszam=" + nav.Tax, "kuldes=OK", "trszam=TA", "tetel=1", "szamla=SUB-A", "operation=CREATE", "xmlfile=a.xml");
            Form1Tests.Sor(Form1Tests.Monitor(f), "adoszam=" + nav.Tax, "kuldes=OK", "trszam=TN", "tetel=1", "szamla=INV/2", "operation=ANNUL", "xmlfile=n.xml");
            string info = "<ns2:businessValidationMessages><ns2:validationResultCode>INFO</ns2:validationResultCode><ns2:validationErrorCode>INFO_KOD</ns2:validationErrorCode><ns2:message>Tájékoztatás</ns2:message>";
            // Binding to port 0 lets the system pick a free loopback port. The listener is stopped
            // right away, and the HttpListener then takes that port.
            TcpListener szabad = new TcpListener(IPAddress.Loopback, 0);
            szabad.Start();
            f.RFoInterfesz = "http://127.0.0.1:" + ((IPEndPoint)szabad.LocalEndpoint).Port;
            szabad.Stop();
            HttpListener l = new HttpListener();
            l.Prefixes.Add(f.RFoInterfesz + "/");
            l.Start();
            // Serves every request until l.Close makes GetContext throw, and the empty catch then
            // ends the background thread.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext k = l.GetContext();
                        // A request that contains the transaction number TA gets the ABORTED
                        // answer. Every other request, here the TN annulment, gets DONE with two
                        // INFO messages, the first without a pointer and the second pointing at
                        // INV/2.
                        bool abort = new StreamReader(k.Request.InputStream).ReadToEnd().Contains(">TA<");
                        byte[] v = System.Text.Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><ns2:QueryTransactionStatusResponse xmlns=\"http://schemas.nav.gov.hu/NTCA/1.0/common\" " +
                            "xmlns:ns2=\"http://schemas.nav.gov.hu/OSA/3.0/api\"><result><funcCode>OK</funcCode></result><ns2:processingResults><ns2:processingResult><ns2:index>1</ns2:index>" +
                            (abort ? "<ns2:invoiceStatus>ABORTED</ns2:invoiceStatus><ns2:technicalValidationMessages><validationResultCode>ERROR</validationResultCode>" +
                                "<validationErrorCode>SCHEMA_VIOLATION</validationErrorCode><message>Hibás elem</message></ns2:technicalValidationMessages>" + info + "</ns2:businessValidationMessages>"
                            : "<ns2:invoiceStatus>DONE</ns2:invoiceStatus>" + info + "</ns2:businessValidationMessages>" + info +
                                "<ns2:pointer><ns2:tag>annulmentReference</ns2:tag><ns2:value>INV/2</ns2:value></ns2:pointer></ns2:businessValidationMessages>") +
                            "</ns2:processingResult></ns2:processingResults></ns2:QueryTransactionStatusResponse>");
                        k.Response.ContentType = "application/xml";
                        k.Response.OutputStream.Write(v, 0, v.Length);
                        k.Response.Close();
                    }
                }
                catch { }
            }) { IsBackground = true }.Start();
            try
            {
                Lekerdez(f, c);
            }
            finally
            {
                // Closing the listener in finally stops the serving thread even when the poll
                // throws.
                l.Close();
            }

            DSNaplo.dtMonitorDataTable t = Form1Tests.Monitor(f);
            Assert.Equal("ABORTED", t.Select("szamla='SUB-A'").Single()["status"]);
            Assert.Contains("SUB-A", File.ReadAllText(Directory.GetFiles(ceg + "DVEMAIL", "ABORTED*.txt").Single()));
            Assert.Equal("DONE_INFO", t.Select("szamla='INV/2'").Single()["status"]);
            // The annulment's notice in DVEMAIL lists INV/2 after two spaces.
            Assert.Contains("  INV/2", File.ReadAllText(Directory.GetFiles(ceg + "DVEMAIL", "ANNUL*.txt").Single()));
        }
    }
}
