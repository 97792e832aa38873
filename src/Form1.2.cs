/*
 * Runs the main form's startup. It resets the form's state, reads install values from a
 * machine-wide dnreg.ini, makes sure the invoice input folder exists, and loads or creates the
 * per-user galrarel.ini. It then uses the galrarel.run lock file and the process list to detect
 * another instance, which either ends this one or switches it to the query-only LEKERDEZO mode. In
 * full TELJES mode it builds the company list from numbered folders holding nav.ini, unpacks
 * embedded request templates and schemas, and restores the monitor table from a tmp or
 * invoice-folder copy. In U mode it sends uninstall notices and closes; otherwise it starts
 * old-file cleanup and, if no step failed, the 2-second timer.
 */
using System;
using System.Drawing;
using System.Data;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Security;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;

namespace galrarel
{
	public partial class Form1 : System.Windows.Forms.Form
	{
        private void Form1_Load(object sender, EventArgs e)
        {
            engedelyezve = false;
            nincsengedely_oka = "alapbeállítás";
            ptoken_igeny = 1;
            demoverzio = false;
            InditasIdeje = System.DateTime.Now;
            // InditasIdeje is the start time shown in the window title at the end of the method.
            // DNapValtas is set one day back, so at startup it already lies on an earlier day than
            // now.
            DNapValtas = System.DateTime.Now.AddDays(-1);

            string tmp, rid, s;
            // EddigFuthat defaults to a date in the far future, so it is not reached unless
            // something later replaces it.
            EddigFuthat = new DateTime(3019, 12, 31);
            // These timestamps start four hours before launch, so any interval measured from them
            // already counts four hours at the first check.
            DUtolsoBejegyzes = System.DateTime.Now.AddHours(-4);
            DUtolsoRegKodEllenor = System.DateTime.Now.AddHours(-4);
            ujabbErtesito = DateTime.Now.AddHours(-4);
            navhibaErtesito = DateTime.Now.AddHours(-4);
            DNetHiba = System.DateTime.Now;
            isBRARENIA = false;
            Kilep = false;
            stop_CQID = false;
            mEmail = "";
            MostIndult = true;
            LastStatusz = "";
            DLastStatusLeker = System.DateTime.Now;
            ProcessingNum = 0;
            RFoAdoszam = string.Empty;
            RFoSemail = string.Empty;
            // RFoUzemmod starts as TELJES. The duplicate-instance checks further down may switch
            // it to LEKERDEZO, and several later steps (run file, START log entry, company scan,
            // embedded templates, archiving) run only while it is still TELJES.
            RFoUzemmod = "TELJES";
            // The timer object is created here, but it is wired up and started only at the very
            // end, and only when no startup step set hiba.
            aTimer = new System.Timers.Timer();
            mMegrendelo = "";
            RProxy = "";
            RProxyPort = 0;
            AutInvQuery = true;
            // DElasApi holds the production NAV endpoint. RFoInterfesz starts equal to it and is
            // replaced by the test endpoint only when galrarel.ini asks for that.
            DElasApi = "https://api.onlineszamla.nav.gov.hu";
            RFoInterfesz = DElasApi;
            StatusLekerSzunet = false;
            mSupportEmail = "";
            Utolso5Datuma = "";
            form1Loaded = false;
            menuItem1.Enabled = false;
            RFoUjjLenyomat = "";
            RFoMegrendelo = "";
            telepitoIndit = false;
            eddigFuthat_jelezve = false;
            mNetHiba = false;
            RFoVerzio = Assembly.GetExecutingAssembly().GetName().Version.ToString().Substring(0, 3);
            verzioValtas = false;
            monitor_mentes_kell = false;
            LUninstall = false;
            dvssupport = false;

            // ServicePointManager settings are process-wide, so this must run before the first
            // HTTPS request, such as the public address lookup and the NAV calls made later.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12; // TLS 1.2 engedélyezése

            // Relative paths then resolve against the executable's folder, and the not-installed
            // message below shows this folder.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
            // When no network interface is up, the load blocks the UI thread and polls
            // continuously for up to 180 seconds. It then continues whether or not a network
            // appeared.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                var now = DateTime.Now;
                while ((DateTime.Now - now).TotalSeconds < 180 && !NetworkInterface.GetIsNetworkAvailable())
                {
                }
            }

            // The machine-wide data folder holds dnreg.ini, which carries the installer's values
            // (run, map, default) for every user of the machine. The mpath built below is
            // per-user.
            regPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/galrarel";
            Directory.CreateDirectory(regPath);
            IniFile regini = new IniFile(regPath + "/dnreg.ini");

            TelepitesIdeje = System.DateTime.Now;
            // map is read as a day count from the start of 1900. For example, 365 gives the first
            // day of 1901, because 1900 was not a leap year. A missing or non-numeric value leaves
            // TelepitesIdeje at the current time.
            tmp = regini.IniReadValue("REGISTRY", "map");
            if (tmp != string.Empty)
            {
                int osszeg = 0;
                if (int.TryParse(System.Convert.ToString(tmp), out osszeg))
                {
                    TelepitesIdeje = new System.DateTime(1900, 1, 1).AddDays(osszeg);
                }
            }

            // run holds the invoice input folder chosen at install time. mmroot_path keeps the
            // value as read, before any trailing slash is added.
            mszamlaxml_path = regini.IniReadValue("REGISTRY", "run");
            mmroot_path = mszamlaxml_path;
            // An empty run value means no installation is recorded, so the form closes. In U mode
            // the message box is not shown.
            if (mszamlaxml_path == null || mszamlaxml_path == "")
            {
                if(RUzemmod != "U")
                    MessageBox.Show("A GALRAREL nincs telepítve! Futtassa a galrarel30_setup.exe-t! (" + Directory.GetCurrentDirectory() + ")", "HIBA", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Unhooking the closing handlers before Close keeps Form1_FormClosing and
                // Form1_FormClosed from running on a form that never finished loading. Most early
                // exits below repeat this pattern.
                FormClosing -= Form1_FormClosing;
                FormClosed -= Form1_FormClosed;
                Close();
                return;
            }

            // The .NET 4.5 check is skipped in U mode, like the not-installed message above.
            if (RUzemmod != "U" && !isdotnet45())
            {
                MessageBox.Show("A GALRAREL működéséhez telepítse a .NET Framework 4.5 vagy újabb verzióját!", "HIBA", MessageBoxButtons.OK, MessageBoxIcon.Error);
                FormClosing -= Form1_FormClosing;
                FormClosed -= Form1_FormClosed;
                Close();
                return;
            }            
            
            // If the ApplicationData folder lookup throws, the Personal folder becomes the root of
            // the per-user mpath instead.
            string kiterjPath = string.Empty;
            try
            {
                kiterjPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
            catch
            {
                kiterjPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            mpath = kiterjPath + "/galrarel";
            try
            {
                // default is an encrypted, pipe-separated record. After decryption it must have
                // exactly five fields with adoszam first; for example
                // "adoszam|12345678|x|<name>|<email>" fills the tax number, name and email from
                // fields 1, 3 and 4. The value "1", an empty value, a wrong layout or any
                // decryption error leaves these fields unchanged.
                string defval = regini.IniReadValue("REGISTRY", "default");
                if (defval != "1" && defval != "")
                {
                    string[] ujadatok = CipherUtility.Decrypt<AesManaged>(defval, "ENCRYPTION_PASSWORD", "salt").Split('|');
                    if (ujadatok.Length == 5 && ujadatok[0] == "adoszam")
                    {
                        RFoAdoszam = ujadatok[1];
                        RFoCegnev = ujadatok[3];
                        RFoEmail = ujadatok[4];
                    }
                }
            }
            catch { }

            if (mszamlaxml_path != "" && RUzemmod != "U")
            {
                // The path is normalised to end in a slash, because later file names are
                // appended directly to it. For example, "/home/szamla" becomes "/home/szamla/".
                if (mszamlaxml_path.Substring(mszamlaxml_path.Length - 1, 1) != "/")
                {
                    mszamlaxml_path += "/";
                }
                // If the folder is missing and cannot be created, Explorer is opened on the drive
                // root taken from the path's first character (for "X:/szamla/" that is "X:/"), and
                // FWait is shown modally with the folder path.
                if (!Directory.Exists(mszamlaxml_path))
                {
                    try { Directory.CreateDirectory(mszamlaxml_path); } catch { }
                    if (!Directory.Exists(mszamlaxml_path))
                    {
                        try { Process.Start("explorer.exe", mszamlaxml_path.Substring(0, 1) + ":/"); } catch { }
                        FWait fWait = new FWait(mszamlaxml_path, 300);
                        fWait.ShowDialog();
                    }
                }
                // If the folder is still missing, a second attempt follows after a four-second
                // pause, and on failure a third after three seconds. The user is asked only when
                // that third attempt also fails.
                try
                {
                    if (RUzemmod != "U" && !Directory.Exists(mszamlaxml_path))
                    {
                        System.Threading.Thread.Sleep(4000);
                        Directory.CreateDirectory(mszamlaxml_path);
                    }
                }
                catch (Exception ex1)
                {
                    System.Threading.Thread.Sleep(3000);
                    try {
                        Directory.CreateDirectory(mszamlaxml_path);
                    }
                    catch (Exception ex2) {
                        // No gives up and exits the application. Yes writes a marker line to
                        // tmp/nih.txt and restarts the program, and Environment.Exit makes sure
                        // this process ends even though the load has not returned.
                        if (DialogResult.No == MessageBox.Show("Az INPUT számlák mappája (" + mszamlaxml_path + ") nem elérhető!" + Environment.NewLine + "Próbálkozzak újra? Nem esetén a program bezáródik!", "GALRAREL",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Hand))
                        {
                            List<string> o = new List<string>();
                            o.Add("A GALRAREL-nak nincs jogosultsága létrehozni a " + mszamlaxml_path + " mappát!");
                            o.Add("Ellenőrizze a hálózatot vagy a jogosultságokat!");
                            o.Add("Hibaüzenet: " + ex1.Message + " / " + ex2.Message);
                            FormClosing -= Form1_FormClosing;
                            FormClosed -= Form1_FormClosed;
                            Application.Exit();
                            return;
                        }
                        else
                        {
                            FormClosing -= Form1_FormClosing;
                            FormClosed -= Form1_FormClosed;
                            File.WriteAllLines(mpath + "/tmp/nih.txt", new string[] { "INPUT mappa nem elérhető dialog." });
                            Application.Restart();
                            Environment.Exit(0);
                        }
                    }
                }
            }

            RRegiXmlPath = string.Empty;
            figyelmeztetve = false;
            // The per-user tmp, xml and ini subfolders are created only outside U mode. Failing to
            // create them is fatal, because the fingerprint file, schemas and settings are written
            // there.
            if (RUzemmod != "U")
            {
                try
                {
                    Directory.CreateDirectory(mpath + "/tmp");
                    Directory.CreateDirectory(mpath + "/xml");
                    Directory.CreateDirectory(mpath + "/ini");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(kiterjPath + " mappában nem sikerült létrehozni a szükséges mappákat!! " + ex.Message, "HIBA", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    FormClosing -= Form1_FormClosing;
                    FormClosed -= Form1_FormClosed;
                    Close();
                    return;
                }
            }

            // reg.ini is optional. When present, it supplies the support email and the orderer
            // values that the company scan later compares and updates.
            if (File.Exists(mpath + "/ini/reg.ini"))
            {
                IniFile reginid = new IniFile(mpath + "/ini/reg.ini");
                RFoSemail = reginid.IniReadValue("alap", "semail");
                RFoMegrendelo = reginid.IniReadValue("alap", "megrendelo");
            }

            // Leftover installers for the running version are deleted; for version 3.0 these are
            // galrarel30_setup.exe and galrarel30_setup_0.exe. A locked file is silently kept.
            if (File.Exists(mpath + "/tmp/" + "galrarel" + RFoVerzio.Replace(".", "") + "_setup_0.exe"))
            {
                try { File.Delete(mpath + "/tmp/" + "galrarel" + RFoVerzio.Replace(".", "") + "_setup_0.exe"); } catch { }
            }
            if (File.Exists(mpath + "/tmp/" + "galrarel" + RFoVerzio.Replace(".", "") + "_setup.exe"))
            {
                try { File.Delete(mpath + "/tmp/" + "galrarel" + RFoVerzio.Replace(".", "") + "_setup.exe"); } catch { }
            }

            // Each line of zarolt.txt becomes one entry of zaroltXml. The file is read but not
            // cleared here.
            if (File.Exists(mpath + "/tmp/zarolt.txt"))
            {
                foreach (var sor in File.ReadAllLines(mpath + "/tmp/zarolt.txt"))
                {
                    zaroltXml.Add(sor);
                }
            }

            ROleDB = "";
            mAdoszamRogz = false;

            string ults = "";
            s = string.Empty;
            string invreq = string.Empty;

            // galrarel.ini holds the general parameters. On the first run it is created with
            // defaults; otherwise each key is read, and several missing keys fall back to defaults
            // and are written back.
            IniFile teszt = new IniFile(mpath + "/ini/galrarel.ini");
            if (!File.Exists(mpath + "/ini/galrarel.ini"))
            {
                if (mszamlaxml_path == "")
                {
                    mszamlaxml_path = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/navszla/";
                }
                // If the configured folder cannot be created, the navszla folder under Personal is
                // stored as the invoice path instead.
                try
                {
                    Directory.CreateDirectory(mszamlaxml_path);
                }
                catch
                {
                    mszamlaxml_path = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/navszla/";
                }
                teszt.IniWriteValue("param", "invoicepath", mszamlaxml_path);
                teszt.IniWriteValue("param", "offlinedir", "nav2016");
                teszt.IniWriteValue("param", "ridprefix", "RID");
                // confreq is in seconds and invoicemax is a count. Both are kept as strings here
                // and converted near the end, where confreq 20 becomes a 20000 ms interval.
                teszt.IniWriteValue("param", "confreq", "20");
                teszt.IniWriteValue("param", "invoicemax", "100");
                teszt.IniWriteValue("param", "proxy", "");
                teszt.IniWriteValue("param", "proxyport", "");
                teszt.IniWriteValue("param", "teszt", "0");
                teszt.IniWriteValue("param", "autinvq", "1");
                teszt.IniWriteValue("param", "jtendoperc", "480");
                teszt.IniWriteValue("param", "hibasjelent", "0");
                teszt.IniWriteValue("param", "verzio", RFoVerzio);
                RFoInterfesz = DElasApi;
                RRegiXmlPath = "nav2016";
                mRIDPrefix = "RID";
                s = "20";
                invreq = "100";
                RProxy = "";
                RProxyPort = 0;
                AutInvQuery = true;
                jtendoPerc = 480;
                RHibasJelent = false;
            }
            else
            {
                // aszrec set to 1 means a company list has already been recorded once; the flag is
                // written after the company scan below.
                ults = teszt.IniReadValue("param", "aszrec");
                if (ults == "1")
                {
                    mAdoszamRogz = true;
                }
                // A stored version that differs from RFoVerzio marks the first start after an
                // upgrade. The new version is written back at once, so verzioValtas is true only
                // on that one start.
                ults = teszt.IniReadValue("param", "verzio");
                if (ults != RFoVerzio)
                {
                    verzioValtas = true;
                    teszt.IniWriteValue("param", "verzio", RFoVerzio);
                }
                ults = teszt.IniReadValue("param", "invoicepath");
                // The installer's "run" path takes precedence over the invoicepath stored in
                // galrarel.ini.
                if (mszamlaxml_path != "" && ults != mszamlaxml_path)
                {
                    teszt.IniWriteValue("param", "invoicepath", mszamlaxml_path);
                }
                RRegiXmlPath = teszt.IniReadValue("param", "offlinedir");
                mRIDPrefix = teszt.IniReadValue("param", "ridprefix");
                s = teszt.IniReadValue("param", "confreq");
                invreq = teszt.IniReadValue("param", "invoicemax");
                RProxy = teszt.IniReadValue("param", "proxy");
                RProxyPort = 0;
                // An empty or non-numeric proxyport leaves RProxyPort at 0.
                if (int.TryParse(teszt.IniReadValue("param", "proxyport"), out int uj) == true)
                {
                    RProxyPort = uj;
                }
                // Only the exact value 0 selects production. Any other value, including an empty
                // or missing key, selects the test interface. beallitott_cim is given the setting
                // name tesztinterfesz and the public test endpoint as its fallback.
                ults = teszt.IniReadValue("param", "teszt");
                if (ults == "0")
                {
                    RFoInterfesz = DElasApi;
                }
                else
                {
                    RFoInterfesz = beallitott_cim("tesztinterfesz", "https://api-test.onlineszamla.nav.gov.hu");
                }
                // autinvq works the other way round: only 0 turns automatic queries off, and an
                // empty value keeps them on.
                ults = teszt.IniReadValue("param", "autinvq");
                if (ults == "0")
                {
                    AutInvQuery = false;
                }
                else
                {
                    AutInvQuery = true;
                }
                // For hibasjelent, a missing key is treated as 0 and written back. 0 means off,
                // and any other value means on.
                ults = teszt.IniReadValue("param", "hibasjelent");
                if (ults == "")
                {
                    RHibasJelent = false;
                    teszt.IniWriteValue("param", "hibasjelent", "0");
                }
                else if (ults == "0")
                {
                    RHibasJelent = false;
                }
                else
                {
                    RHibasJelent = true;
                }
                // jtendoperc falls back to 480 when it is empty (and is then written back) or when
                // Convert.ToInt16 fails, for example for "abc" or for "40000", which is above
                // 32767. A negative number such as "-5" is accepted as it is.
                ults = teszt.IniReadValue("param", "jtendoperc");
                jtendoPerc = 480;
                try
                {
                    if (ults == "")
                    {
                        jtendoPerc = 480;
                        teszt.IniWriteValue("param", "jtendoperc", "480");
                    }
                    else
                    {
                        jtendoPerc = System.Convert.ToInt16(ults);
                    }
                }
                catch {
                    jtendoPerc = 480;
                }
            }
            // The connection group box shows the active endpoint and turns red whenever it is not
            // production, so a test setup stands out.
            gbKapcsolat.Text = "Kapcsolat: " + RFoInterfesz;
            if (RFoInterfesz != DElasApi)
            {
                myform1.gbKapcsolat.ForeColor = System.Drawing.Color.Red;
            }

            SliderDate = System.DateTime.Now;

            bool hiba = false;
            // The slash is added here again because in U mode the earlier normalisation was
            // skipped.
            if (mszamlaxml_path.Substring(mszamlaxml_path.Length - 1, 1) != "/")
            {
                mszamlaxml_path += "/";
            }
            if (RRegiXmlPath == string.Empty)
            {
                RRegiXmlPath = "nav2016";
            }

            // Writing run back stores the normalised path, so the next start reads a path that
            // already ends in a slash.
            if (RUzemmod != "U")
            {
                regini.IniWriteValue("REGISTRY", "run", mszamlaxml_path);
            }

            if (File.Exists(mszamlaxml_path + "galrarel.run"))
            {
                try
                {
                    // galrarel.run in the invoice folder works as a lock file for a running instance.
                    // A full instance keeps it open through fsRun, so deleting it only succeeds
                    // when no other instance holds it. If the delete fails, another instance is
                    // running. Under Mono an open file can be deleted, so there the lock the
                    // instance holds on fsRun is what fails.
                    using (FileStream zar = new FileStream(mszamlaxml_path + "galrarel.run", FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        // Lock throws IOException when another process holds a lock on the first
                        // byte, which sends control to the catch below.
                        zar.Lock(0, 1);
                    }
                    File.Delete(mszamlaxml_path + "galrarel.run");
                }
                catch
                {
                    // In mode A a second instance closes without any prompt. In U mode nothing
                    // happens here and loading continues.
                    if (RUzemmod == "A")
                    {
                        FormClosing -= Form1_FormClosing;
                        FormClosed -= Form1_FormClosed;
                        Close();
                        return;
                    }
                    else
                    {
                        if (RUzemmod != "U")
                        {
                            string msg = "A GALRAREL program már fut 1 példányban!" + Environment.NewLine + "Csak lekérdező üzemmód lehetséges!" + Environment.NewLine + "El akarja indítani?";
                            string title = "GALRAREL";
                            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                            // The default button is No. Yes continues in LEKERDEZO mode, where the
                            // TELJES-only steps below (run file, START entry, company scan,
                            // embedded templates, archiving) are skipped. The closing handlers are
                            // unhooked on this path too, so this instance closes without running
                            // them.
                            if (MessageBox.Show(msg, title, buttons, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                            {
                                // Under Mono a tray icon still shown at exit is removed by its
                                // finalizer after the X connection is gone, which crashes.
                                notifyIcon1.Visible = false;
                                Environment.Exit(0);
                                return;
                            }
                            else
                            {
                                FormClosing -= Form1_FormClosing;
                                FormClosed -= Form1_FormClosed;
                                RFoUzemmod = "LEKERDEZO";
                                this.gbKapcsolat.Text = "Lekérdező üzemmód: számlafeladás és státusz lekérdezés nem történik!";
                            }
                        }
                    }
                }
            }

            // This is a second duplicate check based on the process list. It catches a running
            // instance even when galrarel.run was missing or could be deleted. In query-only mode the
            // check is skipped, because that mode is allowed alongside a full instance.
            if (RFoUzemmod != "LEKERDEZO" && RUzemmod != "U" && existInTaskManager())
            {
                if (RUzemmod == "A")
                {
                    FormClosing -= Form1_FormClosing;
                    FormClosed -= Form1_FormClosed;
                    Close();
                    return;
                }
                else
                {
                    string msg = "A GALRAREL program már fut 1 példányban!" + Environment.NewLine + "Csak lekérdező üzemmód lehetséges!!";
                    string title = "HIBA";
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBox.Show(msg, title, buttons);
                    FormClosing -= Form1_FormClosing;
                    FormClosed -= Form1_FormClosed;
                    RFoUzemmod = "LEKERDEZO";
                    this.gbKapcsolat.Text = "Lekérdező üzemmód: számlafeladás és státusz lekérdezés nem történik!";
                }
            }

            // The public address is compared with two fixed addresses, one IPv4 and one IPv6. A
            // match sets isBRARENIA, which makes miRegKodGeneral and miQtp visible. Otherwise only
            // miRegKodGeneral is hidden, so miQtp keeps its designer visibility.
            RFoIp = PublicIPAddress();
            if (RFoIp == "203.0.113.5" || RFoIp == "2001:db8::5")
            {
                isBRARENIA = true;
            }
            if (isBRARENIA)
            {
                miRegKodGeneral.Visible = true;
                miQtp.Visible = true;
            }
            else
            {
                miRegKodGeneral.Visible = false;
            }
            // The fingerprint is simply the machine name, so renaming the computer changes it.
            RTermekID = System.Environment.MachineName;
            RFoUjjLenyomat = RTermekID;

            // finger.txt records the day and the fingerprint. It is written only when missing, so
            // an existing file is never overwritten here.
            if (RUzemmod != "U" && !File.Exists(mpath + "/tmp/finger.txt"))
            {
                string aa = mpath + "/tmp/finger.txt";
                string[] bb = new string[2];
                bb[0] = System.DateTime.Now.ToString("yyyy.MM.dd") + "-én az ujjlenyomat:";
                bb[1] = RFoUjjLenyomat;
                File.WriteAllLines(aa, bb);
            }

            // In full mode the run file is created and its first byte is locked through fsRun,
            // which stays open for the life of the instance; this is the lock that the check above
            // detects in a later instance. Any failure sets hiba, which keeps the timer from
            // starting at the end.
            if (RFoUzemmod == "TELJES")
            {
                try
                {
                    Directory.CreateDirectory(mszamlaxml_path);
                    fsRun = File.Create(mszamlaxml_path + "galrarel.run");
                    fsRun.Lock(0, 1);
                    dvnaploba_ir("************  GALRAREL ELINDULT ************", false);
                }
                catch (Exception ex)
                {
                    this.lbFeladasok.Items.Add("GALRAREL NAPLÓ megnyitási hiba: " + ex.Message);
                    hiba = true;
                }
                // The first six characters of the timestamp name the log file, so a new
                // galrarel_<prefix>.txt is started whenever that prefix changes. If an earlier run
                // wrote to today's file, its entries are reloaded first.
                rid = idobelyeg(DateTime.Now).Substring(0, 6);
                ml2_name = mszamlaxml_path + "galrarel_" + rid + ".txt";
                if (File.Exists(ml2_name))
                {
                    naplobol_olvas(ml2_name);
                }

                string[] a = new string[] { "GALRAREL elindult a " + System.Environment.MachineName + " gépen " + System.Environment.UserName + " felhasználóval" };
                naploba_ir("F", "START", a);
            }
            else
            {
                // Query mode only reads the current log file. It neither writes the START entry
                // nor holds the run file.
                rid = idobelyeg(DateTime.Now).Substring(0, 6);
                ml2_name = mszamlaxml_path + "galrarel_" + rid + ".txt";
                if (File.Exists(ml2_name))
                {
                    naplobol_olvas(ml2_name);
                }
            }
            
            // Outside U mode, the FTP list of registered markers is rebuilt from empty and
            // getCegek fills RCegek. The loop below therefore works on the companies getCegek
            // returns, not on the folder scan that follows.
            if(RUzemmod != "U") {
                Ftp_Regisztralt_Adoszamok.Clear();
                check_ftp();

                getCegek();
                foreach (Company c in RCegek)
                {
                    // dvssupport is set when any company's email or support email contains the
                    // fixed support domain.
                    if (c.email.Contains("@vendor.example") || c.semail.Contains("@vendor.example"))
                    {
                        dvssupport = true;
                    }
                    // Four marker strings are built as machine_tax_version_suffix. For example,
                    // machine PC1, tax 12345678 and version 3.0 give PC1_12345678_30_KI, _KN, _BI
                    // and _BN. A group member uses the group number in place of its own.
                    string klxmlIgen = "";
                    string klxmlNem = "";
                    string blxmlIgen = "";
                    string blxmlNem = "";
                    if (c.csopadoszam == "")
                    {
                        klxmlIgen = System.Environment.MachineName + "_" + c.adoszam + "_" + RFoVerzio.Replace(".", "") + "_KI";
                        klxmlNem = System.Environment.MachineName + "_" + c.adoszam + "_" + RFoVerzio.Replace(".", "") + "_KN";
                        blxmlIgen = System.Environment.MachineName + "_" + c.adoszam + "_" + RFoVerzio.Replace(".", "") + "_BI";
                        blxmlNem = System.Environment.MachineName + "_" + c.adoszam + "_" + RFoVerzio.Replace(".", "") + "_BN";
                    }
                    else
                    {
                        klxmlIgen = System.Environment.MachineName + "_" + c.csopadoszam + "_" + RFoVerzio.Replace(".", "") + "_KI";
                        klxmlNem = System.Environment.MachineName + "_" + c.csopadoszam + "_" + RFoVerzio.Replace(".", "") + "_KN";
                        blxmlIgen = System.Environment.MachineName + "_" + c.csopadoszam + "_" + RFoVerzio.Replace(".", "") + "_BI";
                        blxmlNem = System.Environment.MachineName + "_" + c.csopadoszam + "_" + RFoVerzio.Replace(".", "") + "_BN";
                    }

                    // A group member's folder is named by its own number, not by c.adoszam (the
                    // group number).
                    IniFile cegIni = new IniFile(c.rootpath + "nav.ini");
                    // Each registered entry that contains a marker sets autklxml (KI to 1, KN to
                    // 0) or autblxml (BI to 1, BN to 0) in the company's nav.ini, writing only
                    // when the value differs. The last match in list order wins, and within one
                    // entry KN is applied after KI. Contains is a substring test, so an entry for
                    // machine XPC1 also matches the markers of PC1.
                    foreach (string regisztralt in myform1.Ftp_Regisztralt_Adoszamok)
                    {
                        if (regisztralt.Contains(klxmlIgen))
                        {
                            if (cegIni.IniReadValue("param", "autklxml") != "1")
                            {
                                cegIni.IniWriteValue("param", "autklxml", "1");
                            }
                        }
                        if (regisztralt.Contains(klxmlNem))
                        {
                            if (cegIni.IniReadValue("param", "autklxml") != "0")
                            {
                                cegIni.IniWriteValue("param", "autklxml", "0");
                            }
                        }
                        if (regisztralt.Contains(blxmlIgen))
                        {
                            if (cegIni.IniReadValue("param", "autblxml") != "1")
                            {
                                cegIni.IniWriteValue("param", "autblxml", "1");
                            }
                        }
                        if (regisztralt.Contains(blxmlNem))
                        {
                            if (cegIni.IniReadValue("param", "autblxml") != "0")
                            {
                                cegIni.IniWriteValue("param", "autblxml", "0");
                            }
                        }
                    }
                }

                reg_ellenor("LOAD");
            }

            // The title shows the full four-part version, the executable's last write date, the
            // start time and the machine name. Query mode adds a marker at the end.
            DateTime lastmodify = new System.IO.FileInfo(Assembly.GetExecutingAssembly().Location).LastWriteTime;
            this.Text = "GALRAREL - NAV Online Számla kapcsolat - V" + Assembly.GetExecutingAssembly().GetName().Version + " - " + lastmodify.ToString("yyyy.MM.dd") + " - Indítás: " + InditasIdeje.ToString() + " - Gépnév: " + System.Environment.MachineName;
            if (RFoUzemmod == "LEKERDEZO")
            {
                this.Text = this.Text + " Lekérdező üzemmód";
            }

            this.textAlsoSor.Text = this.textAlsoSor.Text + FocimInfo;

            // confreq 20 gives miConFreq 20000. A non-numeric or out-of-range value (above 32767)
            // falls back to 20000, and invoicemax likewise falls back to 100.
            try
            {
                miConFreq = System.Convert.ToInt16(s);
                miConFreq = miConFreq * 1000;
            }
            catch
            {
                miConFreq = 20000;
            }
            try
            {
                mTranzakcioMaxInvoice = System.Convert.ToInt16(invreq);
            }
            catch
            {
                mTranzakcioMaxInvoice = 100;
            }

            // The full-mode scan rebuilds RCegek and EngedelyezettAdoszamok from scratch,
            // replacing what getCegek loaded, using the numbered subfolders of the invoice path.
            if (RFoUzemmod == "TELJES")
            {
                EngedelyezettAdoszamok.Clear();
                RCegek.Clear();
                Kilep = false;

                // szamlzási mappákon végiújrejtés innentől
                try
                {
                    // Only subfolders whose name parses as an int, such as 12345678, are
                    // considered. mentes, or a number beyond int range, is skipped, and so is a
                    // numbered folder without nav.ini.
                    foreach (string dirtax in System.IO.Directory.GetDirectories(mszamlaxml_path))
                    {
                        int msvd = 0;
                        bool valtax = int.TryParse((dirtax.Substring(dirtax.LastIndexOf(Path.DirectorySeparatorChar) + 1)), out msvd);
                        // The support email is reset for each folder, so a value read from the
                        // previous folder cannot carry over.
                        mSupportEmail = "";
                        if (valtax == true)
                        {
                            if (System.IO.File.Exists(dirtax + "/nav.ini"))
                            {
                                IniFile egyresz = new IniFile(dirtax + "/nav.ini");
                                // The tax number is cut to its first 8 characters. For example,
                                // "12345678-2-42" becomes "12345678". A folder whose key is missing,
                                // or shorter than 8 characters, is left out; the others still load.
                                string navtax = egyresz.IniReadValue("connection", "tax");
                                if (navtax.Length < 8)
                                {
                                    continue;
                                }
                                mtax = navtax.Substring(0, 8);
                                mCsopTax = egyresz.IniReadValue("connection", "grouptax");
                                // For a group member the two numbers swap roles. With tax
                                // 11111111-2-42 and grouptax 17777777-5-44, mtax becomes 17777777
                                // and mCsopTax 11111111, so the company is keyed by the group
                                // number. A grouptax shorter than 8 characters throws, and the
                                // outer catch then ends the whole scan.
                                if (mCsopTax != string.Empty)
                                {
                                    string holtax = mtax;
                                    mCsopTax = mCsopTax.Substring(0, 8);
                                    mtax = mCsopTax;
                                    mCsopTax = holtax;
                                }
                                mTaxName = egyresz.IniReadValue("connection", "name");
                                mEmail = egyresz.IniReadValue("connection", "email");
                                mMegrendelo = egyresz.IniReadValue("connection", "megrendelo");
                                mSupportEmail = egyresz.IniReadValue("connection", "semail");
                                muser = egyresz.IniReadValue("connection", "user");
                                mpassword = egyresz.IniReadValue("connection", "password");
                                // Secrets are stored encrypted and decrypted only when present. If
                                // Decrypt throws, the outer catch ends the scan of all remaining
                                // folders.
                                if (mpassword != string.Empty)
                                {
                                    mpassword = StringCipher.Decrypt(mpassword, "CIPHER_KEY_PLACEHOLDER");
                                }

                                msignkey = egyresz.IniReadValue("connection", "signkey");
                                if (msignkey != string.Empty)
                                {
                                    msignkey = StringCipher.Decrypt(msignkey, "CIPHER_KEY_PLACEHOLDER");
                                }

                                mexchangekey = egyresz.IniReadValue("connection", "exchangekey");
                                if (mexchangekey != string.Empty)
                                {
                                    mexchangekey = StringCipher.Decrypt(mexchangekey, "CIPHER_KEY_PLACEHOLDER");
                                }

                                string miena = egyresz.IniReadValue("connection", "enable");
                                // A missing semail key is filled from setdvemail and written back.
                                // A value equal to the fixed list of four support addresses is
                                // replaced the same way, and an empty result is stored as ";" so
                                // the key no longer matches that list on the next start.
                                if (egyresz.KeyExists("connection", "semail") == false)
                                {
                                    mSupportEmail = setdvemail("");
                                    egyresz.IniWriteValue("connection", "semail", mSupportEmail);
                                }
                                else
                                {
                                    if (mSupportEmail == "galrarel_support1@vendor.example;galrarel_support2@vendor.example;galrarel_support3@vendor.example;galrarel_support4@vendor.example")
                                    {
                                        mSupportEmail = setdvemail("");
                                        if (mSupportEmail == "")
                                        {
                                            mSupportEmail = ";";
                                        }
                                        egyresz.IniWriteValue("connection", "semail", mSupportEmail);
                                    }
                                    // reg.ini follows the latest non-empty support email that
                                    // differs from RFoSemail. When reg.ini is missing, it is
                                    // created with this folder's support email, email and orderer.
                                    if (File.Exists(mpath + "/ini/reg.ini") && mSupportEmail != "" && mSupportEmail != RFoSemail)
                                    {
                                        IniFile reginid = new IniFile(mpath + "/ini/reg.ini");
                                        reginid.IniWriteValue("alap", "semail", mSupportEmail);
                                        RFoSemail = mSupportEmail;
                                    }
                                    if (mSupportEmail != "" && !File.Exists(mpath + "/ini/reg.ini"))
                                    {
                                        IniFile reginid = new IniFile(mpath + "/ini/reg.ini");
                                        reginid.IniWriteValue("alap", "semail", mSupportEmail);
                                        reginid.IniWriteValue("alap", "email", mEmail);
                                        reginid.IniWriteValue("alap", "megrendelo", mMegrendelo);
                                        RFoSemail = mSupportEmail;
                                        RFoMegrendelo = mMegrendelo;
                                    }
                                }


                                // If any of user, password, signing key, exchange key or email is
                                // empty, the Fadoszam dialog is shown for that folder and the
                                // company is not added during this load.
                                if (muser == string.Empty || mpassword == string.Empty || msignkey == string.Empty || mexchangekey == string.Empty || mEmail == string.Empty)
                                {
                                    Fadoszam f = new Fadoszam(dirtax);
                                    f.ShowDialog(this);
                                    dvnaploba_ir("Kapcsolódási adatok bekérése (LOAD)", false);
                                }
                                else
                                {
                                    // A company whose enable value is the string false is still
                                    // listed, loaded and added to EngedelyezettAdoszamok; only its
                                    // list text is marked.
                                    if (mCsopTax == "")
                                    { lbAdoszamok.Items.Add(mtax + " - " + mTaxName + (miena == "false" ? " NEM ENGEDÉLYEZETT" : "")); }
                                    else
                                    { lbAdoszamok.Items.Add(mCsopTax + " (" + mtax + ") - " + mTaxName + (miena == "false" ? " NEM ENGEDÉLYEZETT" : "")); }
                                    EngedelyezettAdoszamok.Add(mtax);
                                    Company cr = new Company();
                                    cr.adoszam = mtax;
                                    cr.csopadoszam = mCsopTax;
                                    cr.CompanyName = mTaxName;
                                    cr.email = mEmail;
                                    cr.semail = mSupportEmail;
                                    cr.user = muser;
                                    cr.password = mpassword;
                                    cr.signkey = msignkey;
                                    cr.exchangekey = mexchangekey;
                                    cr.rootpath = dirtax + "/";
                                    cr.interfesz = RFoInterfesz;
                                    cr.RID = mRIDPrefix;
                                    cr.enable = miena;
                                    RCegek.Add(cr);
                                    // ROsszesEmail gathers distinct address strings, skipping
                                    // empty values and ";". The test compares whole strings, so
                                    // "a;b" and "a" count as different entries.
                                    if (mEmail != "" && mEmail != ";" && !myform1.ROsszesEmail.Contains(mEmail))
                                    {
                                        myform1.ROsszesEmail.Add(mEmail);
                                    }
                                    if (mSupportEmail != "" && mSupportEmail != ";" && !myform1.ROsszesEmail.Contains(mSupportEmail))
                                    {
                                        myform1.ROsszesEmail.Add(mSupportEmail);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception in the scan lands here. The companies loaded so far are kept,
                    // and hiba is set so the timer is not started.
                    this.lbFeladasok.Items.Add("PARAMÉTEREZÉSI HIBA !!! ELLENŐRIZZE A JOBB EGÉRGOMBBAL ELŐHÍVHATÓ 'GALRAREL PARAMÉTEREKBEN' AZ INPUT SZÁMLÁK MAPPÁJÁT!!!");
                    hiba = true;
                }
                // aszrec is written once, after the first load that finds at least one company.
                if (RCegek.Count > 0 && !mAdoszamRogz)
                {
                    teszt = new IniFile(mpath + "/ini/galrarel.ini");
                    teszt.IniWriteValue("param", "aszrec", "1");
                    mAdoszamRogz = true;
                }
                // If something during the scan set Kilep, the flag is cleared and the form closes
                // with its closing handlers still attached.
                if (Kilep == true)
                {
                    Kilep = false;
                    Close();
                    return;
                }

                // The soft* fields are cleared before the request templates are loaded.
                softid = string.Empty;
                softname = string.Empty;
                cegkod = string.Empty;
                softop = string.Empty;
                softmver = string.Empty;
                softdname = string.Empty;
                softdcont = string.Empty;
                softdcc = string.Empty;
                softdtax = string.Empty;

                // Embedded resources are read by manifest name. A missing resource returns null,
                // and the StreamReader constructor then throws; nothing in this method catches
                // that.
                RequestDocument = new XmlDocument();
                Assembly thisExe;
                thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                using (System.IO.Stream file = thisExe.GetManifestResourceStream("galrarel.lekerszamlastatus.xml"))
                {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(file))
                    {
                        string res = sr.ReadToEnd();
                        RequestDocument.LoadXml(res);
                    }
                }
                // qtp holds the query-taxpayer request template, loaded the same way as the status
                // request template above.
                qtp = new XmlDocument();
                thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                using (System.IO.Stream file = thisExe.GetManifestResourceStream("galrarel.querytaxpayer.xml")) {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(file)) {
                        string res = sr.ReadToEnd();
                        qtp.LoadXml(res);
                    }
                }

                // The XSD schemas are copied from resources into tmp on every full start,
                // overwriting earlier copies so the files on disk match this build.
                // 23_2014_szamlasema is stored under the shorter name szamla.xsd.
                thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                using (System.IO.Stream file = thisExe.GetManifestResourceStream("galrarel.invoiceData.xsd")) {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(file)) {
                        string res = sr.ReadToEnd();
                        File.WriteAllText(mpath + "/tmp/invoiceData.xsd", res);
                    }
                }
                using (System.IO.Stream file = thisExe.GetManifestResourceStream("galrarel.invoiceBase.xsd")) {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(file)) {
                        string res = sr.ReadToEnd();
                        File.WriteAllText(mpath + "/tmp/invoiceBase.xsd", res);
                    }
                }
                using (System.IO.Stream file = thisExe.GetManifestResourceStream("galrarel.common.xsd")) {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(file)) {
                        string res = sr.ReadToEnd();
                        File.WriteAllText(mpath + "/tmp/common.xsd", res);
                    }
                }
                using (System.IO.Stream file = thisExe.GetManifestResourceStream("galrarel.invoiceApi.xsd")) {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(file)) {
                        string res = sr.ReadToEnd();
                        File.WriteAllText(mpath + "/tmp/invoiceApi.xsd", res);
                    }
                }

                using (System.IO.Stream file = thisExe.GetManifestResourceStream("galrarel.23_2014_szamlasema.xsd")) {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(file)) {
                        string res = sr.ReadToEnd();
                        File.WriteAllText(myform1.mpath + "/tmp/szamla.xsd", res);
                    }
                }
            }

            // The monitor table is loaded from one of two copies. A readable tmp copy wins and
            // clears volt, and the invoice-folder copy is then moved to mentes with a timestamp.
            // If the tmp copy cannot be read, it is moved aside, monitorxmlok is cleared, and volt
            // stays true so the invoice-folder copy is tried next.
            monitorxmlok = true;
            bool volt = true;

            if (VanTmpMonitor())
            {
                try
                {
                    dsNaplo1.dtMonitor.ReadXml(mpath + "/tmp/monitor.xml");
                    dvnaploba_ir("MONITOR beolvasása " + mpath + "/tmp mappából ! \n Ellenőrizze a " + mszamlaxml_path + "mentes/monitor.xml-t!", false);
                    volt = false;
                }
                catch (Exception ex)
                {
                    dvnaploba_ir("MONITOR.XML beolvasása nem sikerült! Hiba:" + ex.Message, true);
                    monitorxmlok = false;
                    try
                    {
                        Directory.CreateDirectory(mszamlaxml_path + "mentes");
                        File.Move(mpath + "/tmp/monitor.xml", mszamlaxml_path + "mentes/monitor_" + idobelyeg(DateTime.Now) + ".xml");
                    }
                    catch { }
                }
                if (!volt && File.Exists(mszamlaxml_path + "monitor.xml"))
                {
                    try
                    {
                        Directory.CreateDirectory(mszamlaxml_path + "mentes");
                        File.Move(mszamlaxml_path + "monitor.xml", mszamlaxml_path + "mentes/monitor_" + idobelyeg(DateTime.Now) + ".xml");
                    }
                    catch { }
                }
            }
            // The invoice-folder copy is read only when no tmp copy was used. An empty file or a
            // read error moves it to mentes and clears monitorxmlok. monitorxmlok is reset to true
            // first, so a failed tmp copy does not count against a good invoice copy.
            if (volt && File.Exists(mszamlaxml_path + "monitor.xml"))
            {
                monitorxmlok = true;
                System.IO.FileInfo fi = new System.IO.FileInfo(mszamlaxml_path + "monitor.xml");
                if (fi.Length != 0)
                {
                    try
                    {
                        dsNaplo1.dtMonitor.ReadXml(mszamlaxml_path + "monitor.xml");
                    }
                    catch (Exception ex)
                    {
                        dvnaploba_ir("MONITOR.XML beolvasása nem sikerült! Hiba:" + ex.Message, true);
                        monitorxmlok = false;
                        try
                        {
                            Directory.CreateDirectory(mszamlaxml_path + "mentes");
                            File.Move(mszamlaxml_path + "monitor.xml", mszamlaxml_path + "mentes/monitor_" + idobelyeg(DateTime.Now) + ".xml");
                        }
                        catch { }
                    }
                }
                else
                {
                    dvnaploba_ir("MONITOR.XML mérete 0.", false);
                    monitorxmlok = false;
                    try
                    {
                        Directory.CreateDirectory(mszamlaxml_path + "mentes");
                        File.Move(mszamlaxml_path + "monitor.xml", mszamlaxml_path + "mentes/monitor_" + idobelyeg(DateTime.Now) + ".xml");
                    }
                    catch { }
                }
            }

            // AcceptChanges marks the loaded monitor rows as unchanged, so only edits made after
            // startup show up as changes.
            dsNaplo1.AcceptChanges();

            // In U mode the program sends uninstall notices and closes. With companies loaded, one
            // email lists every tax number and name and goes to the first company's addresses;
            // without them, the installer's encrypted default record supplies the recipient and
            // the name.
            if(RUzemmod == "U")
            {
                if (RCegek.Count > 0)
                {
                    List<string> ma = new List<string>();
                    ma.Add("A GALRAREL uninstallálva lett!");
                    ma.Add("");
                    ma.Add("Adószámok:");
                    ma.Add("");
                    foreach (Company c in RCegek)
                    {
                        ma.Add(c.adoszam + " " + c.CompanyName);
                    }
                    this.dvemailkuld(RCegek[0].email + ";galrarel@vendor.example", RCegek[0].semail, "UNINSTALL", "GALRAREL uninstallálva lett a(z) " + RCegek[0].CompanyName + " cégnél", ma, null, 0, RCegek[0].CompanyName, RCegek[0].adoszam, RCegek[0].email, "", "", "");
                }
                else
                {
                    try
                    {
                        string defval = regini.IniReadValue("REGISTRY", "default");
                        if (defval != "1" && defval != "")
                        {
                            string[] ujadatok = CipherUtility.Decrypt<AesManaged>(defval, "ENCRYPTION_PASSWORD", "salt").Split('|');
                            if (ujadatok.Length == 5 && ujadatok[0] == "adoszam")
                            {
                                RFoAdoszam = ujadatok[1];
                                RFoCegnev = ujadatok[3];
                                RFoEmail = ujadatok[4];
                            }
                        }
                    }
                    catch { }

                    List<string> ma = new List<string>();
                    ma.Add("A GALRAREL uninstallálva lett!");
                    ma.Add("");
                    ma.Add("NAV kapcsolatok nem voltak rögzítve!");
                    this.dvemailkuld(RFoEmail, "galrarel@vendor.example", "UNINSTALL", "GALRAREL uninstallálva lett a(z) " + RFoCegnev + " cégnél", ma, null, 0, RFoCegnev, RFoAdoszam, RFoEmail, "", "", "");
                }
                #region TCP-s üzenet a telepítőről
                // Each company is also reported over TCP to port 1024 of the configured server.
                // The message is a set of fields separated by carriage returns: GALRAREL, tax
                // number, machine, name, V plus the version, email and support email with
                // semicolons turned into commas, UNINSTALL, the utolso5 value and the local
                // address.
                string helyiIp = GetLocalIPAddress();
                foreach (Company c in RCegek)
                {
                    Utolso5Datuma = utolso5_bekerese(c.adoszam);
                    TcpClient kliens = null;
                    try
                    {
                        kliens = new TcpClient(beallitott_cim("tcpszerver", "203.0.113.5"), 1024);
                        // SendTimeout is in milliseconds, so a write may wait only 5 ms.
                        // Connection and write errors are ignored, so every company is still
                        // tried.
                        kliens.SendTimeout = 5;
                        NetworkStream stream = kliens.GetStream();
                        Byte[] uzenet = Encoding.UTF8.GetBytes("GALRAREL\r" + c.adoszam + "\r"
                            + System.Environment.MachineName + "\r" + c.CompanyName + "\rV"
                            + Assembly.GetExecutingAssembly().GetName().Version + "\r" + c.email.Replace(";", ",") + "\r" + c.semail.Replace(";", ",") + "\r"
                            + "UNINSTALL\r"
                            + Utolso5Datuma + "\r" + helyiIp);
                        stream.Write(uzenet, 0, uzenet.Length);
                        stream.Flush();
                        stream.Close();
                        kliens.Close();
                    }
                    catch { }
                    finally
                    {
                        // Closing the client also closes its stream when the write failed.
                        if (kliens != null) kliens.Close();
                    }
                }
                #endregion
                FormClosing -= Form1_FormClosing;
                FormClosed -= Form1_FormClosed;
                Close();
                return;
            }

            // Old files are deleted on a separate thread, and del_old_vege turns true when it
            // finishes. The thread is not a background thread, so the process keeps running until
            // delete_oldfiles returns.
            del_old_vege = false;
            new System.Threading.Thread(delegate ()
            {
                delete_oldfiles();
                del_old_vege = true;
            }).Start();

            // Archiving runs only in full mode, after the cleanup thread has started and before
            // the timer is set up.
            if (RFoUzemmod == "TELJES")
            {
                monitor_archivalas();
            }
            this.gbFelad.Text = "Számla feladások - INPUT: " + mszamlaxml_path + " NAV2016: " + RRegiXmlPath + " user: " + System.Environment.UserName;
            // The poller starts only when no step set hiba. TSzamla_leker is constructed with the
            // form, prefix, endpoint, input folder and monitor table, and its reference is not
            // kept here. The timer fires every 2000 ms on a thread pool thread, so OnTimedEvent
            // does not run on the UI thread.
            if (!hiba)
            {
                new TSzamla_leker(myform1, mRIDPrefix, RFoInterfesz, mszamlaxml_path, dsNaplo1.dtMonitor);
                aTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);
                aTimer.AutoReset = true;
                aTimer.Interval = 2000;
                aTimer.Enabled = true;
            }
            else
            {
                dvnaploba_ir("TIMER NEM INDUL !!!", false);
            }

            // These lines run only after a complete load, so every early return leaves menuItem1
            // disabled, as it was set at the start.
            form1Loaded = true;
            menuItem1.Enabled = true;
        }
    }
}
