/*
 * Runs a tax-number checker as a tray-hosted Windows form or as a one-shot command-line tool. The
 * one-argument constructor starts the form hidden, and the window moves between the tray icon and
 * a normal window through the notify-icon, menu and resize handlers. The two-argument constructor
 * reads the production-or-test choice from the user's ini file and gathers credential sets from
 * numbered subfolders of the run path named in the common registration ini. It then queries tax
 * numbers with them and writes the results to a text file. It ends the process with exit code 0 or
 * 1 and never shows the window.
 */
namespace galrarel {
    using System;
    using System.Collections.Generic;
    using System.Data.OleDb;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Xml;

    public partial class Form1 : System.Windows.Forms.Form {
        public string FocimInfo = string.Empty;
        private string ml2_name;
        /// <summary>
        /// Per-user data folder, set to the application-data path plus "/galrarel", under which the
        /// ini subfolder is read.
        /// </summary>
        private string mpath;
        private string RFoUjjLenyomat;
        public List<string> EngedelyezettAdoszamok = new List<string>();
        public List<string> MHibaLista = new List<string>();
        public List<string> LDelete_oldfiles = new List<string>();
        public Dictionary<string, DateTime> MukodJelezIdo = new Dictionary<string, DateTime>();
        public List<string> Ftp_Regisztralt_Adoszamok = new List<string>();
        public List<Company> RCegek = new List<Company>();
        public List<string> ROsszesEmail = new List<string>();
        /// <summary>
        /// Holds the company's own tax number when a folder's nav.ini has a grouptax value. It is
        /// static and overwritten for each folder scanned, so only the last folder's value remains.
        /// </summary>
        private static string mtax;
        private static string mCsopTax;
        private static string mTaxName;
        private static string muser;
        private static string mpassword;
        private static string msignkey;
        private static string mexchangekey;
        private static string mrootpath;
        private static string mEmail;
        private static string mSupportEmail;
        private static string mMegrendelo;
        private static System.IO.StreamWriter fp_mihiba;
        public static int pstatusz = 0;
        public static int ptoken_igeny;
        public static int mTranzakcioMaxInvoice;
        public static int hibakSzama;
        public static int jtendoPerc;
        public static string main_softid;
        public static string mRIDPrefix;
        /// <summary>
        /// Run path read from dnreg.ini, whose numbered subfolders are scanned for nav.ini
        /// credential files.
        /// </summary>
        public static string mszamlaxml_path;
        /// <summary>
        /// Folder under the common application-data path that holds dnreg.ini, created if absent.
        /// </summary>
        public static string regPath;
        public static string softid;
        public static string softname;
        public static string cegkod;
        public static string softop;
        public static string softmver;
        public static string softdname;
        public static string softdcont;
        public static string softdcc;
        public static string softdtax;
        public static bool monitorxmlok = false;
        public static bool monitor_mentes_kell = false;
        public static bool dvssupport = false;
        private static OleDbConnection naplodbf_con;
        private DSNaplo.dtNaploDataTable dtnaplo1 = new DSNaplo.dtNaploDataTable();
        private DSNaplo.dtMonitorDataTable dtMonitor1 = new DSNaplo.dtMonitorDataTable();
        private static XmlDocument RequestDocument;
        private static XmlDocument qtp;
        /// <summary>
        /// Set by the tray constructor, so static code can reach the single form instance.
        /// </summary>
        public static Form1 myform1;
        private static System.Timers.Timer aTimer;
        public static int miConFreq;
        public System.IO.FileStream fsRun;
        private DateTime SliderDate;
        public DateTime EddigFuthat;
        public DateTime DemoValidTo;
        public DateTime DUtolsoBejegyzes;
        public DateTime InditasIdeje;
        public DateTime ujabbErtesito;
        public DateTime DLastStatusLeker;
        public DateTime DNapValtas;
        public static System.DateTime DNetHiba;
        public DateTime navhibaErtesito;
        public DateTime TelepitesIdeje;
        public bool figyelmeztetve;
        public bool engedelyezve;
        public bool licensz;
        public bool demoverzio;
        public bool DemoLejart = false;
        public bool isBRARENIA;
        public bool AutInvQuery;
        public bool StatusLekerSzunet;
        public bool form1Loaded = false;
        public bool verzioValtas = false;
        public bool del_old_vege;
        public DateTime DUtolsoRegKodEllenor;
        public static bool Kilep;
        public static bool MostIndult;
        public static bool RHibasJelent;
        public static bool telepitoIndit;
        public static bool eddigFuthat_jelezve = false;
        public static bool mNetHiba;
        public static bool mAdoszamRogz;
        public static bool LUninstall;
        public static bool stop_CQID;
        public double demonap;
        public string RTermekID;
        public string RFoAdoszam;
        public string RRegiXmlPath;
        public string RFoCegnev;
        public string RFoEmail;
        public string RFoSemail;
        public string RFoUzemmod;
        /// <summary>
        /// Mode letter passed on the command line, stored by both constructors.
        /// </summary>
        public string RUzemmod;
        public string RProxy;
        public string RFoInterfesz;
        public string RFoMegrendelo;
        public string RFoVerzio;
        public string DElasApi;
        public string LastStatusz;
        public string Utolso5Datuma;
        public string RFoIp;
        public string nincsengedely_oka;
        public string mmroot_path;
        public int RProxyPort;
        public int ProcessingNum = 0;
        private string ROleDB;
        private NotifyIcon notifyIcon1;
        private ContextMenu contextMenu1;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private System.ComponentModel.IContainer components;
        private GroupBox gbKapcsolat;
        private GroupBox gbFelad;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem újAdózóToolStripMenuItem;
        private ToolStripMenuItem beállításokToolStripMenuItem;
        private ListBox lbStatusok;
        private TableLayoutPanel tableLayoutPanel1;
        private GroupBox gbStatusz;
        private ToolStripMenuItem lekérdezésToolStripMenuItem;
        private ScrollingListBox lbFeladasok;
        private ListBox lbAdoszamok;
        private ToolStripMenuItem miRegisztral;
        private TextBox textAlsoSor;
        private ToolStripMenuItem táblázatosFormátumToolStripMenuItem;
        private DSNaplo dsNaplo1;
        private BindingSource bindingSource1;
        private ToolStripMenuItem miRegKodGeneral;
        private ToolStripMenuItem miHibasSzamlak;
        private ToolStripMenuItem miQtp;
        private ToolStripMenuItem tsmiLekerSzamlak;
        private ToolStripMenuItem tsmAdatokHelyreallitasa;
        private ToolStripMenuItem galraRelFrissítéseToolStripMenuItem;
        private ToolStripMenuItem SendAdatMenuItem;

        /// <summary>
        /// Win32 call that returns the system metric selected by nIndex.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Tray-mode start: the form is built, minimized, kept out of the taskbar and hidden, so
        /// only the notify icon shows until the user restores it.
        /// </summary>
        public Form1(string parameter) {
            RUzemmod = parameter;
            InitializeComponent();
            WindowState = FormWindowState.Minimized;
            ShowInTaskbar = false;
            this.Hide();
            myform1 = this;
        }

        /// <summary>
        /// Command-line entry: "E" checks the single tax number in padoszam and writes
        /// munka/&lt;number&gt;.txt; "F" treats padoszam as a file of tax numbers and rewrites that
        /// same file with one result per line. Both modes end the process through Environment.Exit,
        /// so the form is never shown.
        /// </summary>
        public Form1(string parameter, string padoszam) {
            string tax, user, password, signKey, interfaceUrl;
            List<Company> companies = new List<Company>();
            RUzemmod = parameter;
            Company company;
            string inputFile = "";
            List<string> outputLines = new List<string>();
            string outputFile = "";
            mCsopTax = "";
            company = new Company();
            if (parameter == "F") {
                inputFile = padoszam;
            }
            if (parameter == "E") {
                outputFile = "munka/" + padoszam.Trim() + ".txt";
                if (padoszam.Length < 8) {
                    try {
                        if (!System.IO.Directory.Exists("munka")) {
                            System.IO.Directory.CreateDirectory("munka");
                        }
                        // This early answer is written in UTF-8, like every later result file.
                        System.IO.File.WriteAllText(outputFile, padoszam + "; NEM ÉRVÉNYES", System.Text.Encoding.UTF8);
                    } catch {
                        // Exit code 1 signals that even the short-input answer could not be
                        // written; otherwise the process ends with 0 right after.
                        System.Environment.Exit(1);
                    }
                    System.Environment.Exit(0);
                }
            }
            // Forces TLS 1.2 for every later HTTPS call in the process, before any query is built.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            string AppData = String.Empty;
            try {
                AppData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            } catch {
                // Falls back to the Personal folder if the application-data path cannot be
                // resolved.
                AppData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }
            mpath = AppData + "/galrarel";
            IniFile ini = new IniFile(mpath + "/ini/galrarel.ini");
            // Only the exact value "0" selects the production address. Any other value, including
            // an empty or missing key, uses the address from beallitott_cim, with the public test
            // address as its default.
            if (ini.IniReadValue("param", "teszt") == "0") {
                interfaceUrl = "https://api.onlineszamla.nav.gov.hu";
            } else {
                interfaceUrl = beallitott_cim("tesztinterfesz", "https://api-test.onlineszamla.nav.gov.hu");
            }
            regPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "/galrarel";
            // CreateDirectory does nothing if the folder already exists, so this is safe to repeat
            // on every start.
            System.IO.Directory.CreateDirectory(regPath);
            IniFile ini_path = new IniFile(regPath + "/dnreg.ini");
            mszamlaxml_path = ini_path.IniReadValue("REGISTRY", "run");
            mmroot_path = mszamlaxml_path;
            try {
                // Each subfolder whose name parses as an int and holds a nav.ini with a tax value
                // of at least 8 characters becomes one set of credentials. A missing or
                // unreadable run path, or any failure inside the loop, is swallowed here, and the
                // queries then go ahead with whatever companies were collected up to that point,
                // possibly none.
                foreach (string adszam in System.IO.Directory.GetDirectories(mszamlaxml_path)) {
                    int folderNumber;
                    // Takes the last path segment, e.g. ".../12345678" parses and is used, while
                    // ".../backup" is skipped.
                    bool isNumericFolder = int.TryParse(adszam.Substring(adszam.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1), out folderNumber);
                    company = new Company();
                    if (isNumericFolder) {
                        if (System.IO.File.Exists(adszam + "/nav.ini")) {
                            IniFile navIni = new IniFile(adszam + "/nav.ini");
                            // A tax value shorter than 8 characters leaves out this folder only.
                            tax = navIni.IniReadValue("connection", "tax");
                            if (tax.Length < 8)
                                continue;
                            // Keeps the 8-digit base number, e.g. "12345678-2-41" becomes
                            // "12345678".
                            tax = tax.Substring(0, 8);
                            mCsopTax = navIni.IniReadValue("connection", "grouptax");
                            // With a group tax number, the group number becomes the query identity
                            // and the folder's own number moves into mCsopTax. A group value
                            // shorter than 8 characters throws here, and the outer catch then ends
                            // the scan.
                            if (mCsopTax != string.Empty) {
                                string ownTax = tax;
                                mCsopTax = mCsopTax.Substring(0, 8);
                                tax = mCsopTax;
                                mCsopTax = ownTax;
                            }
                            user = navIni.IniReadValue("connection", "user");
                            password = navIni.IniReadValue("connection", "password");
                            // Password and sign key are kept encrypted in nav.ini and decrypted
                            // only when present; empty values stay empty.
                            if (password != string.Empty) {
                                password = StringCipher.Decrypt(password, "CIPHER_KEY_PLACEHOLDER");
                            }
                            signKey = navIni.IniReadValue("connection", "signkey");
                            if (signKey != string.Empty) {
                                signKey = StringCipher.Decrypt(signKey, "CIPHER_KEY_PLACEHOLDER");
                            }
                            company.adoszam = tax;
                            company.signkey = signKey;
                            company.password = password;
                            company.user = user;
                            company.interfesz = interfaceUrl;
                            // Every credential set gets the fixed RID "AE" and the shared run path
                            // as its invoice path.
                            company.RID = "AE";
                            company.szamla_path = mszamlaxml_path;
                            companies.Add(company);
                        }
                    }
                }
            } catch {
            }
            if (parameter == "E") {
                // All collected credential sets are handed over at once; the list may be empty if
                // the scan found nothing.
                TQTaxnumber taxQuery = new TQTaxnumber(padoszam, companies.ToArray());
                string resultLine = "";
                // A non-empty error message takes precedence over validity. Only an error-free
                // valid answer adds name, address and the extra Info lines, and anything else is
                // written as NEM ÉRVÉNYES.
                if (taxQuery.HibaUzenet != string.Empty) {
                    resultLine = padoszam + "; Az adószám nem ellenőrizhető (Hibakód:" + taxQuery.HibaUzenet + ")";
                    outputLines.Add(resultLine);
                } else {
                    if (taxQuery.Ervenyes) {
                        resultLine = padoszam + "; " + taxQuery.adozoNeve + ";" + taxQuery.adozoCime + "";
                        outputLines.Add(resultLine);
                        foreach (string str in taxQuery.Info) {
                            outputLines.Add(str);
                        }
                    } else {
                        resultLine = padoszam + "; NEM ÉRVÉNYES";
                        outputLines.Add(resultLine);
                    }
                }
                try {
                    if (!System.IO.Directory.Exists("munka")) {
                        System.IO.Directory.CreateDirectory("munka");
                    }
                    // The result file is relative to the current working directory and is
                    // overwritten. After a successful write, control falls through to the final
                    // Exit(0).
                    System.IO.File.WriteAllLines(outputFile, outputLines.ToArray(), System.Text.Encoding.UTF8);
                } catch {
                    System.Environment.Exit(1);
                }
            }
            if (parameter == "F") {
                string[] inputLines = new string[0];
                try {
                    inputLines = System.IO.File.ReadAllLines(inputFile);
                    int validCount = 0;
                    int errorCount = 0;
                    FFolyamatJelzo fFolyamatJelzo = new FFolyamatJelzo(inputLines.Length);
                    fFolyamatJelzo.Show();
                    foreach (string rawLine in inputLines) {
                        string sor = rawLine.Trim();
                        long taxNumber = 0;
                        // A trailing semicolon is dropped so the result fields appended below do
                        // not produce a double separator.
                        if (sor.Length > 0 && sor.Substring(sor.Length - 1, 1) == ";")
                            sor = sor.Substring(0, sor.Length - 1);
                        // The tax number is taken from the first 8 characters of the trimmed
                        // line. A hyphen within those characters makes the parse fail, and the
                        // line is then reported as having no tax number.
                        if (sor.Length >= 8)
                            long.TryParse(sor.Substring(0, 8), out taxNumber);
                        // A zero result also covers lines whose first 8 characters are all zeros,
                        // and lines shorter than 8 characters.
                        if (taxNumber == 0) {
                            outputLines.Add(sor + "; Nincs adószám megadva");
                            errorCount++;
                        } else {
                            // Only the first 8 characters are queried, but the whole line is kept
                            // in the output, e.g. "12345678-2-41" becomes "12345678-2-41;
                            // name;address".
                            TQTaxnumber lineQuery = new TQTaxnumber(sor.Substring(0, 8), companies.ToArray());
                            if (lineQuery.HibaUzenet != string.Empty) {
                                outputLines.Add(sor + "; Az adószám nem ellenőrizhető (Hibakód:" + lineQuery.HibaUzenet + ")");
                                errorCount++;
                            } else if (lineQuery.Ervenyes) {
                                outputLines.Add(sor + "; " + lineQuery.adozoNeve + ";" + lineQuery.adozoCime + "");
                                validCount++;
                            } else {
                                outputLines.Add(sor + "; NEM ÉRVÉNYES");
                                errorCount++;
                            }
                        }
                        // Advances the progress window by one step per input line, whatever the
                        // line's outcome.
                        fFolyamatJelzo.Lep();
                    }
                    // Results replace the input file in place, one output line per input line in
                    // the same order.
                    System.IO.File.WriteAllLines(inputFile, outputLines.ToArray(), System.Text.Encoding.UTF8);
                    fFolyamatJelzo.Close();
                } catch (Exception ex) {
                    // If anything in the loop throws, a "Hiba:" line goes first, then the results
                    // gathered so far and the lines not reached yet, so the list is not lost.
                    int kesz = outputLines.Count;
                    outputLines.Insert(0, "Hiba: " + ex.Message);
                    for (int i = kesz; i < inputLines.Length; i++) {
                        outputLines.Add(inputLines[i]);
                    }
                    System.IO.File.WriteAllLines(inputFile, outputLines.ToArray(), System.Text.Encoding.UTF8);
                }
            }
            // Also reached for any mode other than E or F, in which case the scan runs but no
            // query is made.
            System.Environment.Exit(0);
        }

        private void notifyIcon1_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e) {
            // Detaching the resize handler keeps it from hiding the window again while state,
            // position and size are being restored; it is reattached at the end.
            SizeChanged -= Form1_SizeChanged;
            WindowState = FormWindowState.Normal;
            Visible = true;
            Location = new Point(100, 20);
            ClientSize = new Size(840, 516);
            WindowState = FormWindowState.Normal;
            Show();
            BringToFront();
            ShowInTaskbar = true;
            SizeChanged += Form1_SizeChanged;
        }

        private void menuItem1_Click(object sender, System.EventArgs e) {
            // Closing the form from the tray menu ends the tray session.
            this.Close();
        }

        private void menuItem2_Click(object sender, System.EventArgs e) {
            // Same restore sequence as the icon double-click, with the handler detached for the
            // same reason.
            SizeChanged -= Form1_SizeChanged;
            WindowState = FormWindowState.Normal;
            Visible = true;
            Location = new Point(100, 20);
            ClientSize = new Size(840, 516);
            WindowState = FormWindowState.Normal;
            ShowInTaskbar = true;
            Show();
            BringToFront();
            SizeChanged += Form1_SizeChanged;
        }

        private void Form1_SizeChanged(object sender, EventArgs e) {
            // Minimizing sends the window to the tray: it leaves the taskbar and is hidden, and
            // the notify icon is made visible for restoring it.
            if (WindowState == System.Windows.Forms.FormWindowState.Minimized) {
                ShowInTaskbar = false;
                notifyIcon1.Visible = true;
                Visible = false;
                Hide();
            }
        }

    }

}
