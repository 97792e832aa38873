/*
 * Drives galrarel's settings, registration and licensing code end to end, partly inside the test
 * process and partly by running the built galrarel.exe under mono. Futtat wraps
 * VendorTests.Futtat. It saves and removes the system dnreg.ini, starts a loopback listener on
 * port 1024 that collects every record sent to it, runs the install script, writes test values
 * into galrarel.ini and a sample company nav.ini, and then hands the temp root, Form1 and the
 * record buffer to the test. Afterwards it restores dnreg.ini. Dialogok lets code that opens modal
 * dialogs run to completion by answering them from a WinForms timer. Private handlers and fields
 * are reached by reflection through B.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace galrarel.Tests
{
    public class SettingsRegTests : Form1Statikusok
    {
        /// <summary>
        /// Public and non-public, static and instance: this lets M and the field reads reach
        /// private click handlers and controls.
        /// </summary>
        const BindingFlags B = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        /// <summary>
        /// A fixed system-wide file that these tests overwrite; Futtat saves it before each test
        /// and puts it back afterwards.
        /// </summary>
        const string Dnreg = "/usr/share/galrarel/dnreg.ini";
        /// <summary>
        /// Five levels up from the test assembly folder, where stubs/install.sh and src/bin are
        /// expected.
        /// </summary>
        static readonly string Repo = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SettingsRegTests).Assembly.Location), "../../../../.."));

        /// <summary>
        /// GetMethod throws AmbiguousMatchException if the name is overloaded among B's matches;
        /// exceptions from the invoked method come back wrapped in TargetInvocationException.
        /// </summary>
        static object M(object o, string nev, params object[] a) => o.GetType().GetMethod(nev, B).Invoke(o, a);
        /// <summary>
        /// Searches nested controls too and takes the first match; if there is no match, indexing
        /// [0] throws.
        /// </summary>
        static Control C(Form f, string nev) => f.Controls.Find(nev, true)[0];
        static void Katt(Form f, string nev) => ((Button)C(f, nev)).PerformClick();

        // The vendor's message server: what arrives at 127.0.0.1:1024 (tcpszerver=127.0.0.1).
        static TcpListener Figyel(StringBuilder kapott)
        {
            // The port is fixed, so the listener must be bound before the code under test
            // connects.
            var l = new TcpListener(IPAddress.Loopback, 1024);
            l.Start();
            // Each connection is read to its end, so a record is appended only after the sender
            // closes. When l.Stop() is called, AcceptTcpClient throws and the empty catch ends the
            // thread.
            new Thread(() =>
            {
                try
                {
                    while (true)
                        using (TcpClient c = l.AcceptTcpClient())
                        {
                            string s = new StreamReader(c.GetStream(), Encoding.UTF8).ReadToEnd();
                            lock (kapott) kapott.Append(s + "\n");
                        }
                }
                catch { }
            }) { IsBackground = true }.Start();
            return l;
        }

        static string Kapott(StringBuilder kapott, string szo)
        {
            // Waits up to 50 × 100 ms (about 5 s) for szo to appear, then returns whatever has
            // arrived, so a missing record shows up as a failed assertion and not a hang.
            for (int i = 0; i < 50 && !kapott.ToString().Contains(szo); i++) Thread.Sleep(100);
            lock (kapott) return kapott.ToString();
        }

        // Runs munka while a WinForms timer answers what it opens: each MessageBox is recorded (its
        // text) and closed with the next of gombok ("Yes", "No", "OK"); any other new form is handed
        // to urlap (default: closed) from the message loop, so its own dialogs are answered too.
        static List<string> Dialogok(Action munka, Action<Form> urlap, params string[] gombok)
        {
            List<string> szovegek = new List<string>();
            Queue<string> valasz = new Queue<string>(gombok);
            // Forms already open beforehand count as handled, so only forms opened during munka
            // are acted on, and each one only once.
            HashSet<Form> kezelt = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var t = new System.Windows.Forms.Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                // Loops over a copy because clicking or closing changes OpenForms; the return
                // below handles at most one new form per tick.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (!f.Visible || !kezelt.Add(f)) continue;
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        szovegek.Add(f.GetType().GetField("msgbox_text", B).GetValue(f).ToString());
                        // When the queue is empty, "" matches no button, so the form's last button
                        // is clicked.
                        string gomb = valasz.Count > 0 ? valasz.Dequeue() : "";
                        Button[] gombok2 = f.Controls.OfType<Button>().ToArray();
                        (gombok2.FirstOrDefault(b => b.Text == gomb) ?? gombok2.Last()).PerformClick();
                    }
                    else
                    {
                        // BeginInvoke runs urlap later on the message loop, after the form's
                        // ShowDialog is running, so dialogs opened by urlap are caught by later
                        // ticks.
                        f.BeginInvoke((MethodInvoker)(() => (urlap ?? (u => u.Close()))(f)));
                    }
                    return;
                }
            };
            // Ticks fire only while a message loop is pumping, which the modal dialogs that munka
            // opens provide.
            t.Start();
            // The timer is stopped and disposed even if munka throws.
            try { munka(); }
            finally { t.Stop(); t.Dispose(); }
            return szovegek;
        }

        // VendorTests' FTP stand-in and automatic-mode Form1 (mpath <tmp>/prog, galrarel.ini under
        // <tmp>/cfg), with tcpszerver=127.0.0.1 and what reaches the message server; dnreg.ini
        // starts as the installer stand-in leaves it (invoice root <tmp>/prog/) and is restored.
        static void Futtat(Action<string, Form1, StringBuilder> teszt, params string[] ftp)
        {
            // null means no dnreg.ini existed beforehand; in that case finally deletes any file
            // the test created.
            string mentes = File.Exists(Dnreg) ? File.ReadAllText(Dnreg) : null;
            StringBuilder kapott = new StringBuilder();
            TcpListener l = Figyel(kapott);
            try
            {
                // Removed, so the install script writes its own fresh copy.
                if (mentes != null) File.Delete(Dnreg);
                VendorTests.Futtat((tmp, f) =>
                {
                    // Runs the install script with <tmp>/prog as the invoice root and waits for it
                    // to finish.
                    Process.Start(new ProcessStartInfo("bash", "stubs/install.sh " + tmp + "/prog") { WorkingDirectory = Repo, UseShellExecute = false, RedirectStandardOutput = true }).WaitForExit();
                    IniFile ini = new IniFile(tmp + "/cfg/galrarel/ini/galrarel.ini");
                    // tcpszerver sends records to Figyel's listener; teszt=1 together with
                    // tesztinterfesz on port 9 keeps online calls on loopback.
                    ini.IniWriteValue("param", "tcpszerver", "127.0.0.1");
                    ini.IniWriteValue("param", "teszt", "1");
                    ini.IniWriteValue("param", "tesztinterfesz", "http://127.0.0.1:9");
                    Directory.CreateDirectory(tmp + "/cfg/galrarel/tmp");
                    Directory.CreateDirectory(tmp + "/prog/12345678");
                    // One company folder, 12345678, with tax number 12345678-2-41 and no group
                    // number.
                    File.WriteAllText(tmp + "/prog/12345678/nav.ini", NavIni("12345678-2-41", ""));
                    f.RFoSemail = "s@company.example";
                    teszt(tmp, f, kapott);
                }, ftp);
            }
            finally
            {
                l.Stop();
                if (mentes != null) File.WriteAllText(Dnreg, mentes); else if (File.Exists(Dnreg)) File.Delete(Dnreg);
            }
        }

        /// <summary>
        /// Builds nav.ini text for one company; password, sign key and exchange key are stored
        /// through StringCipher.Encrypt, all under the same key string.
        /// </summary>
        static string NavIni(string tax, string grouptax) => string.Join("\n", "[connection]", "tax=" + tax, "grouptax=" + grouptax,
            "name=Példa Kft.", "email=teszt@company.example", "semail=s@company.example", "user=tesztuser",
            "password=" + StringCipher.Encrypt("Teszt.Jelszo-2024", "CIPHER_KEY_PLACEHOLDER"),
            "signkey=" + StringCipher.Encrypt("4f-1q4r-2b61v8t2h5r1GZWYSBJUDFW1", "CIPHER_KEY_PLACEHOLDER"),
            "exchangekey=" + StringCipher.Encrypt("TesztCsereKulcs1", "CIPHER_KEY_PLACEHOLDER"));

        // The built program as a process with Futtat's galrarel.ini and dnreg.ini.
        static int Program(string tmp, string mod)
        {
            // The exe path and the mode letter are passed as separate mono arguments.
            var psi = new ProcessStartInfo("mono", Repo + "/src/bin/Debug/net48/galrarel.exe " + mod) { UseShellExecute = false };
            // Points the program's configuration lookup at <tmp>/cfg, where Futtat wrote
            // galrarel.ini.
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = tmp + "/cfg";
            Process p = Process.Start(psi);
            // If the program has not exited after 90 s, it is killed and -1 returned, which fails
            // any exit-code assertion.
            if (!p.WaitForExit(90000)) { p.Kill(); return -1; }
            return p.ExitCode;
        }

        // galrarel.exe U sends the UNINSTALL record of each company and ends with exit code 0.
        [Fact]
        public void U_sends_UNINSTALL_and_exits_with_0()
        {
            Futtat((tmp, f, kapott) =>
            {
                // Fields are separated by carriage returns: the product tag, the tax number, the
                // machine name, then the company name.
                Assert.Equal(0, Program(tmp, "U"));
                Assert.Contains("GALRAREL\r12345678\r" + Environment.MachineName + "\rPélda Kft.\r", Kapott(kapott, "UNINSTALL"));
                Assert.Contains("\rUNINSTALL\r", kapott.ToString());
            });
        }

        // A second instance in A (galrarel.run held locked, as a running instance holds it) closes
        // in Load and ends with exit code 0 without starting.
        [Fact]
        public void A_beside_a_running_instance_exits_with_0_without_starting()
        {
            Futtat((tmp, f, kapott) =>
            {
                Directory.CreateDirectory(tmp + "/prog");
                using (FileStream fut = File.Create(tmp + "/prog/galrarel.run"))
                {
                    // Locking the first byte reproduces a running instance; the lock is held until
                    // the second instance has exited.
                    fut.Lock(0, 1);
                    Assert.Equal(0, Program(tmp, "A"));
                }
                // No log.txt shows that the second instance closed before starting any work.
                Assert.False(File.Exists(tmp + "/prog/log.txt"));
            });
        }

        // A vendor FTP flag entry names a VAT-group member by its own number: the flag goes into the
        // member's nav.ini (not under the group number) and the automatic run goes on to its end.
        [Fact]
        public void Group_member_FTP_flag_goes_into_its_own_nav_ini_and_the_A_run_ends_by_itself()
        {
            Futtat((tmp, f, kapott) =>
            {
                string root = tmp + "/prog/";
                Directory.CreateDirectory(root + "11223344");
                // Member 11223344 of VAT group 17777777.
                File.WriteAllText(root + "11223344/nav.ini", NavIni("11223344-2-02", "17777777-5-44"));
                new IniFile(tmp + "/cfg/galrarel/ini/galrarel.ini").IniWriteValue("param", "confreq", "1");
                // A demo registration dated today, so the A run counts as licensed.
                new IniFile(Dnreg).IniWriteValue("REGISTRY", "default", Form1Tests.Demo(DateTime.Now.Date));
                Assert.Equal(0, Program(tmp, "A"));
                // The FTP entry given as the last argument below names the member's own number;
                // the flag must land in its nav.ini, and no folder is created for the group
                // number.
                Assert.Equal("1", new IniFile(root + "11223344/nav.ini").IniReadValue("param", "autklxml"));
                Assert.False(Directory.Exists(root + "17777777"));
                // The record sent to the message server still carries the group number.
                Assert.Contains("GALRAREL\r17777777\r", Kapott(kapott, "17777777"));
            }, "regker/" + Environment.MachineName + "_11223344_30_KI");
        }

        // Never registered: an interactive start opens Regisztral, nothing is sent; an expired demo
        // shows LEJÁRT and sends nothing; a running demo sends (the heartbeat of the upload pass).
        [Fact]
        public void Licence_never_registered_and_expired_send_nothing_a_running_demo_sends()
        {
            Futtat((tmp, f, kapott) =>
            {
                Form1.regPath = tmp;
                f.RTermekID = "GEP1";
                f.RFoAdoszam = "12345678241";
                f.RFoCegnev = "Példa Kft.";
                f.RFoEmail = "a@company.example";
                f.RFoVerzio = "3.0";
                f.RFoInterfesz = "http://127.0.0.1:9";
                f.RCegek.Add(new Company { adoszam = "12345678", csopadoszam = "", CompanyName = "Példa Kft.", email = "a@company.example", semail = "", enable = "", rootpath = tmp + "/prog/12345678/" });
                IniFile reg = new IniFile(tmp + "/dnreg.ini");
                // Clearing DLastStatusLeker and Kilep before each call makes every do_upload call
                // do a full pass.
                Action feladas = () => { f.DLastStatusLeker = DateTime.MinValue; Form1.Kilep = false; M(f, "do_upload"); };

                M(f, "reg_ellenor", "LOAD");
                // With nothing registered yet, this pass in A mode must send nothing; the
                // empty-buffer check further down covers it.
                feladas();
                // With an empty mode, reg_ellenor becomes interactive: its question is answered
                // "No" and the Regisztral form it opens is recorded and closed.
                f.RUzemmod = "";
                List<string> urlapok = new List<string>();
                Dialogok(() => M(f, "reg_ellenor", "LOAD"), u => { urlapok.Add(u.GetType().Name); u.Close(); }, "No");
                Assert.Equal(new[] { "Regisztral" }, urlapok);
                f.RUzemmod = "A";

                // A demo started 30 days ago counts as expired, while one started 10 days ago is
                // still running.
                reg.IniWriteValue("REGISTRY", "default", Form1Tests.Demo(DateTime.Now.Date.AddDays(-30)));
                M(f, "reg_ellenor", "LOAD");
                Assert.Equal(" LEJÁRT A 30 NAPOS DEMO", f.FocimInfo);
                feladas();
                // Gives a late record a second to arrive before asserting that nothing was
                // received.
                Thread.Sleep(1000);
                Assert.Equal("", kapott.ToString());

                reg.IniWriteValue("REGISTRY", "default", Form1Tests.Demo(DateTime.Now.Date.AddDays(-10)));
                M(f, "reg_ellenor", "LOAD");
                feladas();
                Assert.Contains("GALRAREL\r12345678\r", Kapott(kapott, "GALRAREL"));
            });
        }

        // FAdoszamok: Módosítás opens the company's data; Törlés archives the folder and sends the
        // DELETE record; a double-click on the then empty grid opens nothing.
        [Fact]
        public void FAdoszamok_Modositas_opens_the_company_Torles_archives_and_sends_DELETE()
        {
            Futtat((tmp, f, kapott) =>
            {
                FAdoszamok fa = new FAdoszamok(tmp + "/prog/", "", "", "");
                fa.Show();
                List<string> nevek = new List<string>();
                // Modify opens a form whose textNev shows the company name; nevek collects it.
                Dialogok(() => M(fa, "btModosit_Click", null, EventArgs.Empty), u => { nevek.Add(C(u, "textNev").Text); u.Close(); });
                Assert.Equal(new[] { "Példa Kft." }, nevek);

                // "Yes" answers the confirmation and "OK" closes the message that follows it.
                List<string> uzenetek = Dialogok(() => M(fa, "btTorles_Click", null, EventArgs.Empty), null, "Yes", "OK");
                Assert.StartsWith("Biztosan törölni akarja a 12345678-2-41", uzenetek[0]);
                // Deletion moves the company folder under archive/ rather than removing it.
                Assert.True(File.Exists(tmp + "/prog/archive/12345678/nav.ini"));
                Assert.False(Directory.Exists(tmp + "/prog/12345678"));
                // The DELETE record carries the full tax number with its suffixes, unlike
                // UNINSTALL.
                Assert.Contains("GALRAREL\r12345678-2-41\r" + Environment.MachineName + "\rPélda Kft.\r", Kapott(kapott, "DELETE"));
                Assert.Contains("\rDELETE\r", kapott.ToString());

                // Row -1 is the header row: nothing opens, so nevek keeps its single entry.
                Dialogok(() => M(fa, "dgAdoszamok_CellDoubleClick", null, new DataGridViewCellEventArgs(0, -1)), u => nevek.Add(u.Name));
                Assert.Single(nevek);
                fa.Close();
            });
        }

        // Fadoszam's "XML lekérdezések beállítása" opens Beallitas2, whose OK saves both flags.
        [Fact]
        public void Fadoszam_XML_button_opens_Beallitas2_which_saves_the_flags()
        {
            Futtat((tmp, f, kapott) =>
            {
                Fadoszam fd = new Fadoszam(tmp + "/prog/12345678");
                fd.Show();
                Dialogok(() => M(fd, "btXmlBeallitas_Click", null, EventArgs.Empty), u =>
                {
                    ((CheckBox)C(u, "cbKimeno")).Checked = true;
                    M(u, "btOk_Click", null, EventArgs.Empty);
                });
                IniFile ini = new IniFile(tmp + "/prog/12345678/nav.ini");
                Assert.Equal("1", ini.IniReadValue("param", "autklxml"));
                Assert.Equal("0", ini.IniReadValue("param", "autblxml"));
                fd.Close();
            });
        }

        // Beallitas: OK saves galrarel.ini and dnreg.ini run and switches the endpoint in the main
        // window's connection caption at once; an invoice limit below 1 is refused.
        [Fact]
        public void Beallitas_OK_saves_both_inis_and_switches_the_caption_invoicemax_0_is_refused()
        {
            Futtat((tmp, f, kapott) =>
            {
                // gbKapcsolat is private; it is read through B to check the caption.
                GroupBox kapcsolat = (GroupBox)typeof(Form1).GetField("gbKapcsolat", B).GetValue(f);
                IniFile ini = new IniFile(tmp + "/cfg/galrarel/ini/galrarel.ini");
                // Runs twice, first with the live endpoint and then with the test endpoint, each
                // time with a fresh Beallitas.
                foreach (bool teszt in new[] { false, true })
                {
                    Beallitas b = new Beallitas(f, tmp + "/cfg/galrarel");
                    b.Show();
                    C(b, "textInvoicePath").Text = tmp + "/prog";
                    ((CheckBox)C(b, "cbTeszt")).Checked = teszt;
                    M(b, "button1_Click", null, EventArgs.Empty);
                    // OK saves the settings and disposes the form.
                    Assert.True(b.IsDisposed);
                    Assert.Equal(teszt ? "1" : "0", ini.IniReadValue("param", "teszt"));
                    Assert.Equal(teszt ? "Kapcsolat: http://127.0.0.1:9" : "Kapcsolat: https://api.onlineszamla.nav.gov.hu", kapcsolat.Text);
                }
                Assert.Equal(tmp + "/prog", ini.IniReadValue("param", "invoicepath"));
                // The run key in dnreg.ini gets the invoice path with a trailing slash added.
                Assert.Equal(tmp + "/prog/", new IniFile(Dnreg).IniReadValue("REGISTRY", "run"));

                Beallitas c = new Beallitas(f, tmp + "/cfg/galrarel");
                c.Show();
                C(c, "textInvoiceMax").Text = "0";
                // Validating is called directly; e.Cancel being true is what keeps focus on the
                // field.
                CancelEventArgs e = new CancelEventArgs();
                List<string> uzenetek = Dialogok(() => M(c, "textInvoiceMax_Validating", null, e), null, "OK");
                Assert.True(e.Cancel);
                Assert.Equal(new[] { "A tranzakció számla limit csak pozitív egész szám lehet!" }, uzenetek);
                c.Dispose();
            });
        }

        // Regisztrációs szám igénylése: with an empty e-mail nothing is written into nav.ini; filled
        // in, the e-mails go into nav.ini (a VAT-group member's own too) and the request file is
        // uploaded to the FTP's regker/.
        [Fact]
        public void Regisztral_RegKer_checks_the_fields_first_then_uploads_the_request()
        {
            Futtat((tmp, f, kapott) =>
            {
                Directory.CreateDirectory(tmp + "/prog/11223344");
                File.WriteAllText(tmp + "/prog/11223344/nav.ini", NavIni("11223344-2-02", "17777777-5-44"));
                // Reloads the companies, so the group member created just above is known to
                // Regisztral.
                M(f, "getCegek");
                // The e-mail argument is empty, so the first attempt has nothing to save.
                Regisztral r = new Regisztral(f, "GEP1", "12345678241", 30, false, "Példa Kft.", "", "3.0", tmp + "/prog/");
                r.Show();
                List<string> uzenetek = Dialogok(() => M(r, "btRegKer_Click", null, EventArgs.Empty), null, "Yes", "OK");
                // The first answer goes to the opening question; the second message shown is the
                // fill-in prompt.
                Assert.Equal("Töltse ki az adatokat!", uzenetek[1]);
                IniFile nav = new IniFile(tmp + "/prog/12345678/nav.ini");
                Assert.Equal("teszt@company.example", nav.IniReadValue("connection", "email"));

                C(r, "textEmail").Text = "uj@company.example";
                C(r, "textBoxSemail").Text = "support@company.example";
                // Two "Yes" answers and two "OK" answers cover every dialog this filled-in request
                // opens.
                Dialogok(() => M(r, "btRegKer_Click", null, EventArgs.Empty), null, "Yes", "Yes", "OK", "OK");
                Assert.Equal("uj@company.example", nav.IniReadValue("connection", "email"));
                Assert.Equal("uj@company.example", new IniFile(tmp + "/prog/11223344/nav.ini").IniReadValue("connection", "email"));
                // Named machine_tax_30; one copy stays in the config tmp folder and one reaches
                // the FTP's regker/.
                string fn = Environment.MachineName + "_12345678241_30";
                Assert.True(File.Exists(tmp + "/cfg/galrarel/tmp/" + fn));
                Assert.Contains("Kapcsolattartó e-mail címe: uj@company.example", File.ReadAllText(tmp + "/ftp/regker/" + fn));
                Assert.True(r.IsDisposed);
            });
        }

        // Regisztráció with a wrong code is refused and stores nothing; Uninstall without
        // Uninstall.exe says so and sets no uninstall.
        [Fact]
        public void Regisztral_refuses_a_wrong_code_and_Uninstall_without_Uninstall_exe()
        {
            Futtat((tmp, f, kapott) =>
            {
                Regisztral r = new Regisztral(f, "GEP1", "12345678241", 30, false, "Példa Kft.", "a@company.example", "3.0", tmp + "/prog/");
                r.Show();
                C(r, "textRegKod").Text = "nem-ez-a-kod";
                // A wrong code must show only this message, leave the ID in dnreg.ini empty and
                // keep licensz false.
                Assert.Equal(new[] { "A regisztrációs kód nem megfelelő!" }, Dialogok(() => M(r, "btRegisztral_Click", null, EventArgs.Empty), null, "OK"));
                Assert.Equal("", new IniFile(Dnreg).IniReadValue("REGISTRY", "ID"));
                Assert.False(f.licensz);

                List<string> uzenetek = Dialogok(() => M(r, "btUninstall_Click", null, EventArgs.Empty), null, "OK");
                // The missing path is built from Application.StartupPath, as the message shows.
                Assert.Equal(new[] { "Nem létezik " + Application.StartupPath + "/Uninstall.exe" }, uzenetek);
                Assert.False(Form1.LUninstall);
                // Closing asks a question; answering "No" still leaves the form disposed.
                Dialogok(() => r.Close(), null, "No");
                Assert.True(r.IsDisposed);
            });
        }
    }
}
