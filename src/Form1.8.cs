using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace galrarel
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Full paths of input XMLs that could not be moved (locked). Kept in tmp/zarolt.txt
        /// between runs: read at start-up, written at closing.
        /// </summary>
        private static List<string> zaroltXml = new List<string>();
        /// <summary>
        /// MODIFY/STORNO invoice numbers already logged as waiting for their base invoice, so the
        /// "KÉSŐBB" line appears once per run.
        /// </summary>
        private static List<string> feladasraVaroModifySzamlak = new List<string>();
        private static string request_id;
        private static uint[] crc32_table = new uint[256];
        private static uint ulPolynomial = 0x04C11DB7;
        private static readonly object naploZar = new object();
        private static readonly object monitorZar = new object();

        /// <summary>
        /// Appends one record to the monthly log &lt;root&gt;galrarel_&lt;yyyyMM&gt;.txt in the layout FLeker
        /// reads: a header "yyyy.MM.dd HH:mm:ss - F - &lt;azonosito&gt; - &lt;adószám&gt;" ("- L -" for
        /// status queries), then each line indented by two spaces. The same lines go to
        /// lbFeladasok (F) or lbStatusok (L). Never throws.
        /// </summary>
        public static void naploba_ir(string tipus, string azonosito, string[] sorok)
        {
            List<string> rekord = new List<string>();
            rekord.Add(DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss") + " - " + tipus + " - " + azonosito + " - " + mtax);
            if (sorok != null)
            {
                foreach (string sor in sorok)
                {
                    rekord.Add("  " + sor);
                }
            }
            try
            {
                lock (naploZar)
                {
                    // The month is taken on every call, so a run that passes midnight at the end
                    // of a month continues in the new month's file.
                    File.AppendAllText(mszamlaxml_path + "galrarel_" + DateTime.Now.ToString("yyyyMM") + ".txt",
                        string.Join(Environment.NewLine, rekord) + Environment.NewLine, new UTF8Encoding(false));
                }
            }
            catch { }
            try
            {
                MethodInvoker mi = delegate
                {
                    ListBox lista = (tipus == "L") ? myform1.lbStatusok : (ListBox)myform1.lbFeladasok;
                    foreach (string sor in rekord)
                    {
                        lista.Items.Add(sor);
                    }
                };
                if (myform1.InvokeRequired)
                {
                    myform1.Invoke(mi);
                }
                else
                {
                    mi();
                }
            }
            catch { }
        }

        /// <summary>
        /// Reloads lbFeladasok and lbStatusok from a monthly log written by naploba_ir. A record
        /// goes to the list its header names; the file may be open for writing elsewhere.
        /// </summary>
        private void naplobol_olvas(string path)
        {
            List<string> feladasok = new List<string>();
            List<string> statuszok = new List<string>();
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                {
                    List<string> cel = feladasok;
                    string sor;
                    while ((sor = sr.ReadLine()) != null)
                    {
                        if (!sor.StartsWith("  "))
                        {
                            if (sor.Contains(" - L - "))
                            {
                                cel = statuszok;
                            }
                            else if (sor.Contains(" - F - "))
                            {
                                cel = feladasok;
                            }
                        }
                        cel.Add(sor);
                    }
                }
            }
            catch
            {
                return;
            }
            MethodInvoker mi = delegate
            {
                lbFeladasok.Items.Clear();
                lbFeladasok.Items.AddRange(feladasok.ToArray());
                lbStatusok.Items.Clear();
                lbStatusok.Items.AddRange(statuszok.ToArray());
            };
            if (InvokeRequired)
            {
                Invoke(mi);
            }
            else
            {
                mi();
            }
        }

        /// <summary>
        /// Diagnostic log: one timestamped line in &lt;root&gt;log.txt, marked HIBA for errors. Never
        /// throws.
        /// </summary>
        public static void dvnaploba_ir(string szoveg, bool hiba)
        {
            try
            {
                lock (naploZar)
                {
                    File.AppendAllText(mszamlaxml_path + "log.txt", DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss") + (hiba ? " HIBA: " : " ") + szoveg + Environment.NewLine, new UTF8Encoding(false));
                }
            }
            catch { }
        }

        /// <summary>
        /// Verbose trace to &lt;root&gt;log2.txt; the callers write only while that file exists.
        /// </summary>
        private static void dvnaploba2_ir(string szoveg, bool hiba)
        {
            try
            {
                lock (naploZar)
                {
                    File.AppendAllText(mszamlaxml_path + "log2.txt", DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss") + (hiba ? " HIBA: " : " ") + szoveg + Environment.NewLine, new UTF8Encoding(false));
                }
            }
            catch { }
        }

        private bool VanTmpMonitor()
        {
            return File.Exists(mpath + "/tmp/monitor.xml");
        }

        /// <summary>
        /// Saves dtMonitor with its schema to tmp/monitor.xml, copies it to &lt;root&gt;monitor.xml and
        /// deletes the tmp copy. A tmp copy left behind by a failed save is what start-up reads
        /// first. Nothing is saved while the monitor could not be read at start-up (monitorxmlok).
        /// No caller passes true.
        /// </summary>
        private static void monitor_mentese(bool kilepes)
        {
            if (!monitorxmlok)
            {
                return;
            }
            lock (monitorZar)
            {
                try
                {
                    string tmpfile = myform1.mpath + "/tmp/monitor.xml";
                    myform1.dsNaplo1.dtMonitor.WriteXml(tmpfile, XmlWriteMode.WriteSchema);
                    File.Copy(tmpfile, mszamlaxml_path + "monitor.xml", true);
                    File.Delete(tmpfile);
                }
                catch (Exception ex)
                {
                    dvnaploba_ir("MONITOR.XML mentése nem sikerült! Hiba:" + ex.Message, true);
                }
            }
        }

        /// <summary>
        /// Takes the rows that Adatok helyreállítása restored into dtMonitor and saves it, so that
        /// the later saves of the running program keep them.
        /// </summary>
        public static void monitor_potlasa(DataRow[] sorok)
        {
            lock (monitorZar)
            {
                foreach (DataRow dr in sorok)
                {
                    myform1.dsNaplo1.dtMonitor.ImportRow(dr);
                }
                myform1.dsNaplo1.AcceptChanges();
            }
            monitor_mentese(false);
        }

        /// <summary>
        /// Moves the rows of earlier months into &lt;root&gt;monitor_&lt;yyyyMM&gt;.xml (the month of their
        /// datum), merging into an existing archive, then saves the monitor. Rows that still wait
        /// for a status (transaction number set, status empty, RECEIVED, PROCESSING or SAVED) stay,
        /// because the status poll reads only dtMonitor.
        /// </summary>
        private static void monitor_archivalas()
        {
            if (!monitorxmlok)
            {
                return;
            }
            lock (monitorZar)
            {
                try
                {
                    // datum is "yyyy.MM.dd HH:mm", so a text comparison with the first day of this
                    // month finds the earlier months.
                    string hatar = DateTime.Now.ToString("yyyy.MM") + ".01";
                    DataRow[] regiek = myform1.dsNaplo1.dtMonitor.Select("datum < '" + hatar + "'");
                    if (regiek.Length == 0)
                    {
                        return;
                    }
                    Dictionary<string, List<DataRow>> honapok = new Dictionary<string, List<DataRow>>();
                    foreach (DataRow dr in regiek)
                    {
                        string datum = dr["datum"].ToString();
                        string status = dr["status"].ToString();
                        int szam;
                        if (datum.Length < 7 || !int.TryParse(datum.Substring(0, 4) + datum.Substring(5, 2), out szam))
                        {
                            continue;
                        }
                        if (dr["trszam"].ToString() != "" && (status == "" || status == "RECEIVED" || status == "PROCESSING" || status == "SAVED"))
                        {
                            continue;
                        }
                        string honap = datum.Substring(0, 4) + datum.Substring(5, 2);
                        if (!honapok.ContainsKey(honap))
                        {
                            honapok.Add(honap, new List<DataRow>());
                        }
                        honapok[honap].Add(dr);
                    }
                    if (honapok.Count == 0)
                    {
                        return;
                    }
                    foreach (string honap in honapok.Keys)
                    {
                        string archfile = mszamlaxml_path + "monitor_" + honap + ".xml";
                        DSNaplo.dtMonitorDataTable arch = new DSNaplo.dtMonitorDataTable();
                        if (File.Exists(archfile))
                        {
                            arch.ReadXml(archfile);
                        }
                        foreach (DataRow dr in honapok[honap])
                        {
                            arch.ImportRow(dr);
                        }
                        arch.WriteXml(archfile, XmlWriteMode.WriteSchema);
                        foreach (DataRow dr in honapok[honap])
                        {
                            myform1.dsNaplo1.dtMonitor.Rows.Remove(dr);
                        }
                        dvnaploba_ir("MONITOR archiválás: " + honapok[honap].Count.ToString() + " tétel a " + archfile + " fájlba.", false);
                    }
                    monitor_mentese(false);
                }
                catch (Exception ex)
                {
                    dvnaploba_ir("MONITOR archiválás nem sikerült! Hiba:" + ex.Message, true);
                }
            }
        }

        /// <summary>
        /// The datum of the five newest monitor rows of a tax number, joined by ','. It is one
        /// field of the '\r'-separated TCP record, so it never holds '\r'. Never throws.
        /// </summary>
        public static string utolso5_bekerese(string adoszam)
        {
            try
            {
                DataRow[] sorok = myform1.dsNaplo1.dtMonitor.Select("adoszam='" + adoszam.Replace("'", "''") + "'", "datum DESC");
                return string.Join(",", sorok.Take(5).Select(r => r["datum"].ToString().Replace("\r", "").Replace("\n", ""))).Trim();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// The support e-mail list: the given one, else reg.ini [alap] semail, else "".
        /// </summary>
        public static string setdvemail(string aktualis)
        {
            if (aktualis != null && aktualis != "")
            {
                return aktualis;
            }
            if (myform1 != null && myform1.RFoSemail != null && myform1.RFoSemail != "")
            {
                return myform1.RFoSemail;
            }
            return "";
        }

        /// <summary>
        /// Licence check. Registered when [REGISTRY] ID is the code Regisztral accepts for this
        /// machine, tax number and version. Otherwise the 30-day demo counts from the date stored
        /// in [REGISTRY] default. Without either, nothing may be sent; an interactive start opens
        /// Regisztral, with the days left counted from the install date.
        /// </summary>
        private void reg_ellenor(string hol)
        {
            DUtolsoRegKodEllenor = DateTime.Now;
            IniFile regini = new IniFile(regPath + "/dnreg.ini");
            string regkod = regini.IniReadValue("REGISTRY", "ID");
            string defval = regini.IniReadValue("REGISTRY", "default");
            string ID = "";
            try
            {
                ID = CipherUtility.Encrypt<AesManaged>(RTermekID + "|" + RFoAdoszam + "|" + RFoVerzio, "ENCRYPTION_PASSWORD", "salt");
            }
            catch { }
            if (regkod != "" && regkod.Trim() == ID.Trim())
            {
                licensz = true;
                engedelyezve = true;
                demoverzio = false;
                nincsengedely_oka = "";
                FocimInfo = "";
                dvnaploba_ir("Regisztráció ellenőrzése (" + hol + "): regisztrált", false);
                return;
            }
            licensz = false;
            if (defval == "" || defval == "1")
            {
                engedelyezve = false;
                nincsengedely_oka = "nincs regisztrálva";
                DemoValidTo = TelepitesIdeje.Date.AddDays(30);
                demonap = (DemoValidTo.Date - GetNetworkTime().Date).TotalDays;
                dvnaploba_ir("Regisztráció ellenőrzése (" + hol + "): nincs regisztrálva", false);
                if (RUzemmod != "A" && RUzemmod != "U")
                {
                    new Regisztral(this, RTermekID, RFoAdoszam, demonap, licensz, RFoCegnev, RFoEmail, RFoVerzio, mszamlaxml_path).ShowDialog();
                }
                return;
            }
            demoverzio = true;
            try
            {
                // Regisztral writes the demo start with DateTime.ToString() in this machine's
                // culture, so it is parsed the same way.
                string[] adatok = CipherUtility.Decrypt<AesManaged>(defval, "ENCRYPTION_PASSWORD", "salt").Split('|');
                DateTime regDate = DateTime.Parse(adatok[2]);
                DemoValidTo = regDate.Date.AddDays(30);
            }
            catch
            {
                engedelyezve = false;
                nincsengedely_oka = "hibás regisztrációs adat";
                dvnaploba_ir("Regisztráció ellenőrzése (" + hol + "): hibás regisztrációs adat", true);
                return;
            }
            demonap = (DemoValidTo.Date - GetNetworkTime().Date).TotalDays;
            if (demonap > 0)
            {
                engedelyezve = true;
                nincsengedely_oka = "";
                FocimInfo = " DEMO verzió - még " + demonap.ToString() + " napig használható";
            }
            else
            {
                engedelyezve = false;
                DemoLejart = true;
                nincsengedely_oka = "lejárt a 30 napos DEMO";
                FocimInfo = " LEJÁRT A 30 NAPOS DEMO";
            }
            dvnaploba_ir("Regisztráció ellenőrzése (" + hol + "):" + FocimInfo, false);
        }

        /// <summary>
        /// Fills RCegek from the numeric company folders that hold a nav.ini, with the same group
        /// swap as the start-up scan (adoszam = group number, csopadoszam = own number). No
        /// dialogs; a folder that cannot be read is skipped.
        /// </summary>
        private void getCegek()
        {
            RCegek.Clear();
            string[] mappak = new string[0];
            try
            {
                mappak = Directory.GetDirectories(mszamlaxml_path);
            }
            catch { }
            foreach (string mappa in mappak)
            {
                int szam;
                if (!int.TryParse(Path.GetFileName(mappa), out szam) || !File.Exists(mappa + "/nav.ini"))
                {
                    continue;
                }
                try
                {
                    IniFile navini = new IniFile(mappa + "/nav.ini");
                    Company c = new Company();
                    c.adoszam = navini.IniReadValue("connection", "tax").Substring(0, 8);
                    string csoptax = navini.IniReadValue("connection", "grouptax");
                    if (csoptax != string.Empty)
                    {
                        c.csopadoszam = c.adoszam;
                        c.adoszam = csoptax.Substring(0, 8);
                    }
                    c.CompanyName = navini.IniReadValue("connection", "name");
                    c.email = navini.IniReadValue("connection", "email");
                    c.semail = navini.IniReadValue("connection", "semail");
                    c.enable = navini.IniReadValue("connection", "enable");
                    c.rootpath = mappa + "/";
                    RCegek.Add(c);
                }
                catch { }
            }
        }

        /// <summary>
        /// True when another process runs under this process's name.
        /// </summary>
        private bool existInTaskManager()
        {
            try
            {
                Process aktualis = Process.GetCurrentProcess();
                foreach (Process p in Process.GetProcessesByName(aktualis.ProcessName))
                {
                    if (p.Id != aktualis.Id)
                    {
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// One pass of the NAV work, at most every miConFreq ms and only while the licence check
        /// allows it: per enabled company the statics the static parts read are set, then the
        /// 2016-format conversion, the send queue, the status poll, the vendor heartbeat, and a
        /// mail about XMLs waiting in jtendo longer than jtendoPerc minutes.
        /// </summary>
        private void do_upload()
        {
            if (!engedelyezve || (DateTime.Now - DLastStatusLeker).TotalMilliseconds < miConFreq)
            {
                return;
            }
            DLastStatusLeker = DateTime.Now;
            foreach (Company c in RCegek.ToArray())
            {
                if (Kilep)
                {
                    break;
                }
                if (c.enable == "false")
                {
                    continue;
                }
                try
                {
                    mrootpath = c.rootpath;
                    mtax = c.adoszam;
                    mCsopTax = c.csopadoszam;
                    mTaxName = c.CompanyName;
                    mEmail = c.email;
                    mSupportEmail = c.semail;
                    mMegrendelo = new IniFile(c.rootpath + "nav.ini").IniReadValue("connection", "megrendelo");
                    muser = c.user;
                    mpassword = c.password;
                    msignkey = c.signkey;
                    mexchangekey = c.exchangekey;

                    // The converter saves into the queue folder without creating it.
                    Directory.CreateDirectory(mrootpath + "jtendo");
                    offxml2online();
                    Read_jtendo(c);
                    GetSzamla_statuszok(c);
                    mukodest_jelez(mtax, mTaxName, mEmail, mMegrendelo, RFoInterfesz, mSupportEmail);

                    List<string> varakozok = new List<string>();
                    if (jtendoPerc > 0 && Directory.Exists(mrootpath + "jtendo"))
                    {
                        foreach (string f in Directory.GetFiles(mrootpath + "jtendo", "*.xml"))
                        {
                            if ((DateTime.Now - File.GetLastWriteTime(f)).TotalMinutes > jtendoPerc)
                            {
                                varakozok.Add(Path.GetFileName(f));
                            }
                        }
                    }
                    if (varakozok.Count > 0)
                    {
                        varakozok.Insert(0, "A JTENDO mappában " + jtendoPerc.ToString() + " percnél régebben várakozó XML-ek:");
                        dvemailkuld(mEmail, mSupportEmail, "JTENDO", "Feladásra váró XML-ek a(z) " + mTaxName + " cégnél", varakozok, null, jtendoPerc, mTaxName, mtax, mEmail, "", "", mCsopTax);
                    }
                }
                catch (Exception ex)
                {
                    dvnaploba_ir("Feladás hiba (" + c.adoszam + "): " + ex.Message, true);
                }
            }
        }

        /// <summary>
        /// Deletes, in each company folder, the run logs jtett/nkg_*.nkg and .nkd and the mail
        /// copies DVEMAIL/*.txt older than 30 days. Runs on its own thread; the deleted paths are
        /// collected in LDelete_oldfiles for the timer to log.
        /// </summary>
        private void delete_oldfiles()
        {
            DateTime hatar = DateTime.Now.AddDays(-30);
            string[] mappak = new string[0];
            try
            {
                mappak = Directory.GetDirectories(mszamlaxml_path);
            }
            catch { }
            foreach (string mappa in mappak)
            {
                int szam;
                if (!int.TryParse(Path.GetFileName(mappa), out szam))
                {
                    continue;
                }
                List<string> fajlok = new List<string>();
                try
                {
                    if (Directory.Exists(mappa + "/jtett"))
                    {
                        fajlok.AddRange(Directory.GetFiles(mappa + "/jtett", "nkg_*.nkg"));
                        fajlok.AddRange(Directory.GetFiles(mappa + "/jtett", "nkg_*.nkd"));
                    }
                    if (Directory.Exists(mappa + "/DVEMAIL"))
                    {
                        fajlok.AddRange(Directory.GetFiles(mappa + "/DVEMAIL", "*.txt"));
                    }
                }
                catch { }
                foreach (string f in fajlok)
                {
                    try
                    {
                        if (File.GetLastWriteTime(f) < hatar)
                        {
                            File.Delete(f);
                            LDelete_oldfiles.Add(f);
                        }
                    }
                    catch { }
                }
            }
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            aTimer.Enabled = false;
            Kilep = true;
            // The upload runs on the timer thread and reaches the window through Invoke, so
            // messages are processed while it finishes.
            while (pstatusz != 0)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }
            monitor_mentese(false);
            try
            {
                File.WriteAllLines(mpath + "/tmp/zarolt.txt", zaroltXml.ToArray());
            }
            catch { }
            naploba_ir("F", "STOP", new string[] { "GALRAREL leállt a " + System.Environment.MachineName + " gépen " + System.Environment.UserName + " felhasználóval" });
            dvnaploba_ir("************  GALRAREL LEÁLLT ************", false);
            try
            {
                if (fsRun != null)
                {
                    fsRun.Close();
                }
                File.Delete(mszamlaxml_path + "galrarel.run");
            }
            catch { }
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (LUninstall && File.Exists(Application.StartupPath + "/Uninstall.exe"))
            {
                try
                {
                    Process.Start(Application.StartupPath + "/Uninstall.exe");
                }
                catch { }
            }
        }

        /// <summary>
        /// Sets the connection caption and undoes the red bold warning look of the timer (the
        /// group boxes share one font); the caption stays red while the test endpoint is in use.
        /// </summary>
        public void gbKapcsolat_set(string szoveg)
        {
            gbKapcsolat.Text = szoveg;
            gbKapcsolat.Font = gbFelad.Font;
            if (RFoInterfesz != DElasApi)
            {
                gbKapcsolat.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                gbKapcsolat.ResetForeColor();
            }
        }

        public void gbFelad_set()
        {
            gbFelad.Text = "Számla feladások - INPUT: " + mszamlaxml_path + " NAV2016: " + RRegiXmlPath + " user: " + System.Environment.UserName;
        }

        private string getOSInfo()
        {
            return Environment.OSVersion.VersionString;
        }

        /// <summary>
        /// Checks a 2016-format input beyond the schema: a file that does not parse gets an error
        /// line; an online-format InvoiceData gets the marker NAV2018XML (it goes to jtendo as it
        /// is); a szamlak root outside the 2013 namespace gets ROOTXMLNS, since the schema check
        /// reports nothing for it.
        /// </summary>
        private static void nav2016_check(string xmlfile, List<string> hibak)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(xmlfile);
            }
            catch (Exception ex)
            {
                hibak.Add("Az XML nem olvasható: " + ex.Message);
                hibakSzama++;
                return;
            }
            XmlElement gyoker = doc.DocumentElement;
            if (gyoker.LocalName == "InvoiceData" && gyoker.NamespaceURI.StartsWith("http://schemas.nav.gov.hu/OSA/"))
            {
                hibak.Add("NAV2018XML");
                return;
            }
            if (gyoker.LocalName == "szamlak" && gyoker.NamespaceURI != "http://schemas.nav.gov.hu/2013/szamla")
            {
                hibak.Add("ROOTXMLNS");
            }
        }

        /// <summary>
        /// "Was today's invoice-list query done" for TSzamla_leker: true when every loaded company
        /// with this tax number has a jtett/nkv_&lt;adoszam&gt;_&lt;today&gt; result that is not an error,
        /// so a failed query is retried.
        /// </summary>
        public bool voltma_lekercsv(string adoszam)
        {
            string ma = idobelyeg(DateTime.Now).Substring(0, 8);
            bool volt = false;
            try
            {
                foreach (Company c in RCegek.ToArray())
                {
                    if (c.adoszam != adoszam)
                    {
                        continue;
                    }
                    bool kesz = false;
                    if (Directory.Exists(c.rootpath + "jtett"))
                    {
                        foreach (string f in Directory.GetFiles(c.rootpath + "jtett", "nkv_" + adoszam + "_" + ma + "*.nkg"))
                        {
                            if (!File.ReadAllText(f).StartsWith("HIBA"))
                            {
                                kesz = true;
                            }
                        }
                    }
                    if (!kesz)
                    {
                        return false;
                    }
                    volt = true;
                }
            }
            catch
            {
                return false;
            }
            return volt;
        }

        /// <summary>
        /// Fetches the outbound invoice lists of the current company (the statics do_upload set)
        /// again and writes the day CSVs as TSzamla_leker does; an existing file is kept unless
        /// atir.
        /// </summary>
        public void Szamlakat_leker(DateTime kezd, DateTime vege, bool atir)
        {
            CQID cq = new CQID(this, mRIDPrefix, mtax, muser, mpassword, msignkey, kezd, vege, dsNaplo1.dtMonitor, RFoInterfesz, false);
            cq.Direction = "OUTBOUND";
            cq.Indit();
            if (cq.hiba_uzenet != "")
            {
                dvnaploba_ir("Számlák lekérdezése hiba (" + mtax + "): " + cq.hiba_uzenet, true);
            }
            string cegname = (mCsopTax == "") ? mtax : mCsopTax;
            foreach (CDateList cd in cq.ln)
            {
                string cp = mrootpath + "szamla/" + cd.datum.Substring(0, 4) + "/" + cd.datum.Replace("-", "").Substring(4, 2);
                string fn = cp + "/szamlak_" + cegname + "_" + cd.datum.Replace("-", "") + ".csv";
                try
                {
                    Directory.CreateDirectory(cp);
                    if (atir || !File.Exists(fn))
                    {
                        File.WriteAllLines(fn, cd.lista.ToArray());
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// galrarel.ini [param] keys that point the program at other hosts (tesztinterfesz,
        /// tcpszerver, ftpszerver); an empty or missing key keeps the address the code names.
        /// The mail and FTP passwords (smtpjelszo, cegsmtpjelszo, uzenftpjelszo, regsmtpjelszo)
        /// are read the same way, with an empty default.
        /// </summary>
        public static string beallitott_cim(string kulcs, string alap)
        {
            string ertek = new IniFile(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/galrarel/ini/galrarel.ini").IniReadValue("param", kulcs);
            return (ertek == "") ? alap : ertek;
        }

        public static string AsString(XmlDocument doc)
        {
            // OuterXml keeps the document's own declaration (UTF-8); a StringWriter would declare
            // utf-16 while the text is sent as UTF-8 bytes.
            return doc.OuterXml;
        }

        public static string sha512Hex(byte[] data)
        {
            using (SHA512 sha = SHA512.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(data)).Replace("-", "").ToUpper();
            }
        }

        /// <summary>
        /// The vendor FTP (galrarel.ini [param] ftpszerver): its regker/ listing goes into
        /// Ftp_Regisztralt_Adoszamok (Form1_Load matches the _KI/_KN/_BI/_BN entries), and each
        /// uzen/*.TXT message that has neither a local .TXT nor .OLV copy is fetched into
        /// mpath/uzen/. It runs during Load, so a server that does not answer within 5 seconds is
        /// given up silently. Then every unread mpath/uzen/*.TXT is shown; MessageForm's OK sends
        /// the .OLV receipt and renames the file, so it is not shown again.
        /// </summary>
        private void check_ftp()
        {
            string uzenPath = mpath + "/uzen/";
            string ftpCim = beallitott_cim("ftpszerver", "ftp://203.0.113.10");
            List<string> regker = new List<string>();
            System.Threading.Tasks.Task munka = System.Threading.Tasks.Task.Run(() =>
            {
                dvftp ftpClient = new dvftp(ftpCim, "FTP_USER", "FTP_PASSWORD");
                regker.AddRange(ftpClient.directoryListSimple("regker"));
                foreach (string fn in ftpClient.directoryListSimple("uzen"))
                {
                    if (!fn.EndsWith(".TXT") || File.Exists(uzenPath + fn) || File.Exists(uzenPath + fn.Substring(0, fn.Length - 3) + "OLV"))
                    {
                        continue;
                    }
                    // Fetched into tmp first, so only complete messages appear in uzen/.
                    try
                    {
                        Directory.CreateDirectory(uzenPath);
                        ftpClient.download("uzen/" + fn, mpath + "/tmp/" + fn);
                        File.Move(mpath + "/tmp/" + fn, uzenPath + fn);
                    }
                    catch { }
                }
            });
            if (munka.Wait(5000))
            {
                Ftp_Regisztralt_Adoszamok.AddRange(regker);
            }

            string[] uzenetek = new string[0];
            try
            {
                uzenetek = Directory.GetFiles(uzenPath, "*.TXT");
            }
            catch { }
            foreach (string f in uzenetek)
            {
                new MessageForm(this, File.ReadAllText(f), 1, f).Show();
            }
        }

        /// <summary>
        /// The setup vaneujabbverzio downloaded; galraRelFrissítése starts it.
        /// </summary>
        private string ujSetup = "";

        /// <summary>
        /// The update check, called on every timer step and acting at most every 4 hours
        /// (ujabbErtesito): it looks on the vendor FTP for galrarel&lt;NN&gt;_setup.exe with NN
        /// above RFoVerzio's digits, downloads the highest to mpath/tmp/galrarel&lt;NN&gt;_setup_0.exe,
        /// renames it to ..._setup.exe when complete (the names Form1_Load clears after the
        /// update), logs it and shows the menu item galraRelFrissítése. The FTP work runs beside
        /// the timer, so a server that does not answer holds up no sending.
        /// </summary>
        private void vaneujabbverzio()
        {
            if ((DateTime.Now - ujabbErtesito).TotalHours < 4)
            {
                return;
            }
            ujabbErtesito = DateTime.Now;
            string ftpCim = beallitott_cim("ftpszerver", "ftp://203.0.113.10");
            int sajat = Convert.ToInt32(RFoVerzio.Replace(".", ""));
            System.Threading.Tasks.Task.Run(() =>
            {
                int uj = sajat;
                dvftp ftpClient = new dvftp(ftpCim, "FTP_USER", "FTP_PASSWORD");
                foreach (string fn in ftpClient.directoryListSimple(""))
                {
                    int nn;
                    if (fn.StartsWith("galrarel") && fn.EndsWith("_setup.exe") && int.TryParse(fn.Substring(8, fn.Length - 18), out nn) && nn > uj)
                    {
                        uj = nn;
                    }
                }
                if (uj == sajat)
                {
                    return;
                }
                string setup = mpath + "/tmp/galrarel" + uj + "_setup.exe";
                string setup0 = mpath + "/tmp/galrarel" + uj + "_setup_0.exe";
                try
                {
                    if (!File.Exists(setup))
                    {
                        ftpClient.download("galrarel" + uj + "_setup.exe", setup0);
                        File.Move(setup0, setup);
                        dvnaploba_ir("Új GALRAREL verzió letöltve: " + setup, false);
                    }
                    ujSetup = setup;
                    MethodInvoker mi = delegate { galraRelFrissítéseToolStripMenuItem.Visible = true; };
                    if (InvokeRequired)
                    {
                        Invoke(mi);
                    }
                    else
                    {
                        mi();
                    }
                }
                catch { }
            });
        }

        /// <summary>
        /// "GALRAREL frissítése": starts the downloaded setup and closes the program for it.
        /// </summary>
        private void galraRelFrissítéseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(ujSetup);
            telepitoIndit = true;
            Close();
        }

        private bool loadLefutott = false;

        /// <summary>
        /// Load is raised once, as on Windows. Mono recreates the window handle whenever
        /// ShowInTaskbar changes (tray restore, minimize) and raises Load again each time.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (loadLefutott)
            {
                return;
            }
            loadLefutott = true;
            base.OnLoad(e);
        }

        /// <summary>
        /// A start that closes the form in Load (U, a second instance in A) ends as on Windows:
        /// Mono's Show reads Handle once more after Load, which must not recreate a disposed form.
        /// </summary>
        protected override void CreateHandle()
        {
            if (IsDisposed)
            {
                return;
            }
            base.CreateHandle();
        }
    }
}
