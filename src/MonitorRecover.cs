/*
 * Rebuilds missing rows of the monitor log table from the invoice XML files kept in each company
 * folder's jtett tree, then saves the merged table back to monitor.xml. On load, the company combo
 * box is filled from numeric folders under Form1.mszamlaxml_path that hold a nav.ini.
 * button1_Click reads the monthly archives into dtAMon and the current monitor.xml into
 * mDSNaplo.dtMonitor. It then walks each selected company's day folders, checks each invoice
 * through CQInvoiceData and CQID, and adds a row only when neither table already has it.
 * button2_Click writes the table and hands only the added rows to Form1. The two clicks share
 * mDSNaplo, dtAMon, helyreallitottadat and the company fields, so Load must run before
 * button1_Click, and button1_Click before button2_Click.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

namespace galrarel
{
    /// <summary>
    /// Monitor.xml változás helyreállító 
    /// </summary>
    public partial class MonitorRecover : Form
    {
        /// <summary>
        /// Trválasz gyűjtő változó (queryTransactionStatus)
        /// </summary>
        public string trid;
        /// <summary>
        /// mszamlaxml_path adatott mappa processzor logolása 
        /// </summary>
        public string mszamlaxml_path;
        /// <summary>
        /// mrootpath generálási root mappa 
        /// </summary>
        public string mrootpath;
        /// <summary>
        /// index Eredti feldolgozó szál száma (1)
        /// </summary>
        public string index;
        /// <summary>
        /// qtp Trválasz gyűjtő változó (queryTransactionStatus)
        /// </summary>
        private static XmlDocument qtp;
        /// <summary>
        /// RIDPrefix adatbáziban tartott RID prefix
        /// </summary>
        public string mRIDPrefix;
        /// <summary>
        /// mtax adatbázisban tartott adószám
        /// </summary>
        public string mtax;
        /// <summary>
        /// mttax számla adószáma 
        /// </summary>
        public string mttax;
        /// <summary>
        /// mCsopTax számla csoportadószáma
        /// </summary>
        public string mCsopTax;
        /// <summary>
        /// muser adatbáziban tartott Cégközpontú felhasználó
        /// </summary>
        public string muser;
        /// <summary>
        /// mpassword adatbáziban tartott Cégközpontú felhasználó jelszava
        /// </summary>
        public string mpassword;
        /// <summary>
        /// msignkey adatbáziban tartott Adatszolgáltató (cég) aláírókulcsa
        /// </summary>
        public string msignkey;
        /// <summary>
        /// mTaxName adatbáziban tartott adataott cég neve
        /// </summary>
        public string mTaxName;
        /// <summary>
        /// mEmail adatbáziban tartott adataott cég email címe
        /// </summary>
        public string mEmail;
        /// <summary>
        /// mSupportEmail support email cím
        /// </summary>
        public string mSupportEmail;
        /// <summary>
        /// FoSender 
        /// </summary>
        private Form1 FoSender;
        /// <summary>
        /// vanjogosultsag megnzett adatbázis adatok, módósítási jogosultság
        /// </summary>
        public bool vanjogosultsag;
        /// <summary>
        /// myMon invoke 
        /// </summary>
        private MonitorRecover myMon;
        /// <summary>
        /// mDSNaplo Dataset feldolgozó változó
        /// </summary>
        private DSNaplo mDSNaplo = new DSNaplo();
        /// <summary>
        /// dtAMon - Archive adataiból DS  monitor
        /// </summary>
        private DSNaplo.dtMonitorDataTable dtAMon = new DSNaplo.dtMonitorDataTable();
        /// <summary>
        /// Összes oldal változója
        /// </summary>
        public int Osszesoldal;
        /// <summary>
        /// Count of rows added to mDSNaplo.dtMonitor by the last run of button1_Click;
        /// button2_Click saves only when it is above zero.
        /// </summary>
        public int helyreallitottadat;
        /// <summary>
        /// The sender must be a Form1 or the cast throws. proot is the scan root and is expected to
        /// end with a slash, since file names are appended directly; the monthly archives are
        /// read from Form1.mszamlaxml_path instead.
        /// </summary>
        public MonitorRecover(object sender, string proot)
        {
            FoSender = (Form1)sender;
            // Read from the static Form1 field once, at construction; every CQInvoiceData and CQID
            // query made later uses this copy.
            mRIDPrefix = Form1.mRIDPrefix;
            // This path is where monitor.xml is read, rotated and written and where company
            // folders are scanned, while the monthly archives and the combo list come from the
            // static Form1.mszamlaxml_path.
            mszamlaxml_path = proot;            
            InitializeComponent();
        }
        /// <summary>
        /// Runs the whole restore on the UI thread. Work is interleaved with Application.DoEvents
        /// and awaited Invoke calls, so the window still repaints during the run.
        /// </summary>
        private async void button1_Click(object sender, EventArgs e)
        {
            // The picker value is taken once here and used for the day loop, but d1 below reads
            // the picker again.
            DateTime startdatum = dtpStart.Value;
            helyreallitottadat = 0;
            // Disabled so a second click cannot start an overlapping run; it is enabled again only
            // at the end of this method.
            button1.Enabled = false;
            string pdata = string.Empty;
            try
            {
                // If the application data folder cannot be resolved, the personal folder is used
                // as the base for the galrarel work folder.
                pdata = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            }
            catch
            {
                pdata = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }
            string mcpath = pdata + "/galrarel";
            // Clearing both tables makes each run start from the files again, so rows added by an
            // earlier unsaved run are discarded.
            mDSNaplo.dtMonitor.Clear();            
            await Task.Run(() =>
            {
                // myMon is assigned in MonitorRecover_Load; Invoke runs the clear on the window's
                // thread while the awaited task only waits for it.
                return myMon.Invoke((MethodInvoker)(() => { listBox1.Items.Clear(); }));
            });
            // Every month file found is read into this one table by successive ReadXml calls, so
            // it ends up holding the union of all archived rows for the period.
            dtAMon.Clear();
            // d1 is the first day of the start month, so the start month's archive is read even when
            // today's day of month is earlier than the start date's.
            DateTime d1 = dtpStart.Value.Date.AddDays(1 - dtpStart.Value.Day);
            // d2 carries today's time of day. Start on day 15 and today on day 10 two months
            // later: itt visits day 10 of the current month, of the previous month and of the
            // start month (day 10 >= day 1), then stops.
            DateTime d2 = DateTime.Now;
            // Walks back one month at a time from today to the start month. The first 6 characters
            // of the time stamp pick the month file, so a stamp beginning yyyyMM gives
            // "monitor_yyyyMM.xml". Missing months are skipped.
            for (DateTime itt = d2; itt >= d1; itt = itt.AddMonths(-1))
            {
                // idobelyeg is expected to return a stamp of at least 6 characters that begins
                // with the year and month.
                string sidobelyeg = FoSender.idobelyeg(itt).Substring(0, 6);
                string sarcsvfn = "monitor_" + sidobelyeg + ".xml";
                if (File.Exists(Form1.mszamlaxml_path + sarcsvfn))
                {
                    try
                    {
                        dtAMon.ReadXml(Form1.mszamlaxml_path + sarcsvfn);
                    }
                    catch
                    {
                        // An archive that fails to load leaves a line at the top of the list; rows
                        // it would have given are not used for the duplicate check.
                        listBox1.Items.Insert(0, "HIBA az archive beolvasásakor!");
                    }
                }
            }
            // Without a current monitor.xml the table stays empty, and every accepted invoice not
            // found in the archives becomes a new row.
            if (File.Exists(mszamlaxml_path + "monitor.xml"))
            {
                // The surrounding code does not catch an error thrown here.
                mDSNaplo.dtMonitor.ReadXml(mszamlaxml_path + "monitor.xml");
                // The rows read count as unchanged: the restored rows are the added ones.
                mDSNaplo.dtMonitor.AcceptChanges();
            }
            // Only the direct subfolders of the scan root are company candidates: their names must
            // parse as an int and they must hold a nav.ini.
            string[] dirs = Directory.GetDirectories(mszamlaxml_path);
            List<string> HibasFajlok = new List<string>();
            foreach (string dir in dirs)
            {
                int value;
                string fname = dir.Substring(dir.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                bool res = int.TryParse(fname, out value);
                // Created per company folder, so duplicate invoice numbers are skipped only within
                // one company, across all of its days.
                List<string> LSzamlak = new List<string>();
                if (res == true)
                {
                    if (File.Exists(dir + "/nav.ini"))
                    {
                        // With a single company selected, the first 8 characters of the combo
                        // text, which is "tax name" as built in Load, must equal the folder name.
                        if (cbAdoszam.Text == "MIND" || cbAdoszam.Text.Substring(0, 8) == fname)
                        {
                            IniFile ini = new IniFile(dir + "/nav.ini");
                            mtax = ini.IniReadValue("connection", "tax");
                            // Only the first 8 characters of the tax value in nav.ini are used; a
                            // company whose value is shorter is skipped.
                            if (mtax.Length < 8)
                            {
                                continue;
                            }
                            mtax = mtax.Substring(0, 8);
                            // mttax keeps the company's own 8-character tax number; it is what the
                            // monitor rows and the duplicate lookup use, even when mtax is
                            // switched below.
                            mttax = mtax;
                            mCsopTax = ini.IniReadValue("connection", "grouptax");
                            // With a group tax number set, the queries log in under the group tax
                            // in mtax, and mCsopTax ends up holding the company's own tax number
                            // instead of the group's.
                            if (mCsopTax != string.Empty)
                            {
                                string tmptax = mtax; //Ez a tényleges bejelentkező adó. A mtax-ot lecseréljük a csoportra., hogy a csoportos számlákat is megtalálja.
                                mCsopTax = mCsopTax.Substring(0, 8);
                                mtax = mCsopTax;
                                mCsopTax = tmptax;
                            }
                            mTaxName = ini.IniReadValue("connection", "name");
                            mEmail = ini.IniReadValue("connection", "email");
                            mSupportEmail = ini.IniReadValue("connection", "semail");
                            muser = ini.IniReadValue("connection", "user");
                            mpassword = ini.IniReadValue("connection", "password");
                            if (mpassword != string.Empty)
                            {
                                // Both secrets are stored encrypted in nav.ini and decrypted only
                                // when present; an empty value stays empty.
                                mpassword = StringCipher.Decrypt(mpassword, "CIPHER_KEY_PLACEHOLDER");
                            }
                            msignkey = ini.IniReadValue("connection", "signkey");
                            if (msignkey != string.Empty)
                            {
                                msignkey = StringCipher.Decrypt(msignkey, "CIPHER_KEY_PLACEHOLDER");
                            }
                            // Each company folder overwrites the shared fields, so after the run
                            // they hold the values of the last company processed.
                            mrootpath = dir + "/";
                            // Counts the days from the start date through today inclusive: a start
                            // three days ago gives 3 + 1 = 4 iterations, the start day up to
                            // today. A start date in the future gives no iterations.
                            double napok = Math.Round((DateTime.Now.Date - startdatum.Date).TotalDays);
                            napok = napok + 1;
                            for (int i = 0; i < napok; i++)
                            {
                                DateTime elsodatum = startdatum.AddDays(i);
                                string datum = FoSender.idobelyeg(elsodatum);
                                string ev = datum.Substring(0, 4);
                                string honap = datum.Substring(4, 2);
                                string nap = datum.Substring(6, 2);
                                // Lets the window handle pending messages between days, as the
                                // loop runs on the UI thread.
                                Application.DoEvents();
                                // Expected layout is <company folder>/jtett/<year>/<month>/<day>,
                                // taken from the time stamp's first 8 characters.
                                string relateddir = mrootpath + "jtett/" + ev + "/" + honap + "/" + nap;
                                if (Directory.Exists(relateddir))
                                {                                    
                                    // Only .xml files directly in the day folder are read;
                                    // subfolders are not searched.
                                    string[] sfiles = Directory.GetFiles(relateddir, "*.xml");
                                    foreach (string sfname in sfiles)
                                    {
                                        string GyartoProgram = "";
                                        string FPId = "";
                                        string Cegkod = "";
                                        XmlDocument xdoc = new XmlDocument();
                                        try
                                        {
                                            xdoc.Load(sfname);
                                        }
                                        catch (Exception xe)
                                        {
                                            // Each unreadable file is recorded as "<own tax> <full
                                            // path> Hiba:<message>" and skipped; the run goes on.
                                            HibasFajlok.Add(mttax + " " + sfname + " Hiba:" + xe.Message);
                                            continue;
                                        }
                                        // local-name() matches the element regardless of its
                                        // namespace. A file with neither invoiceNumber nor
                                        // annulmentReference is silently skipped.
                                        XmlNode xnode = xdoc.SelectSingleNode("//*[local-name()='invoiceNumber']");
                                        if (xnode == null)
                                        {
                                            xnode = xdoc.SelectSingleNode("//*[local-name()='annulmentReference']");
                                        }
                                        if (xnode != null)
                                        {
                                            string szamlaszam = xnode.InnerText;
                                            // The first file met for an invoice number wins; later
                                            // files with the same number, on the same or later
                                            // days, are ignored.
                                            if (!LSzamlak.Contains(szamlaszam))
                                            {
                                                LSzamlak.Add(szamlaszam);
                                                // The issue date is taken from the first of
                                                // invoiceIssueDate, modificationIssueDate and
                                                // annulmentTimestamp that exists.
                                                xnode = xdoc.SelectSingleNode("//*[local-name()='invoiceIssueDate']");
                                                if (xnode == null)
                                                {
                                                    xnode = xdoc.SelectSingleNode("//*[local-name()='modificationIssueDate']");
                                                }
                                                if (xnode == null)
                                                {
                                                    xnode = xdoc.SelectSingleNode("//*[local-name()='annulmentTimestamp']");
                                                }
                                                string szamlakelte;
                                                if (xnode == null)
                                                {
                                                    // With no date element, today's date is used, so the
                                                    // cutoff check below passes.
                                                    szamlakelte = DateTime.Now.ToString("yyyy-MM-dd").Replace("-", ".");
                                                }
                                                else
                                                {
                                                    // The first 10 characters are taken as yyyy-MM-dd;
                                                    // for example an annulment timestamp beginning
                                                    // 2019-03-04T... becomes "2019.03.04".
                                                    szamlakelte = xnode.InnerText.Substring(0, 10).Replace("-", ".");
                                                }
                                                try
                                                {
                                                    // Splitting on '.' gives the year, month and day
                                                    // parts for the cutoff comparison.
                                                    string[] szamladat = szamlakelte.Split('.');
                                                    int ev1 = 0;
                                                    int honap1 = 0;
                                                    int nap1 = 0;
                                                    ev1 = Convert.ToInt32(szamladat[0]);
                                                    honap1 = Convert.ToInt32(szamladat[1]);
                                                    nap1 = Convert.ToInt32(szamladat[2]);
                                                    DateTime valoszamladatum = new DateTime(ev1, honap1, nap1);
                                                    DateTime alapdatum = new DateTime(2018, 07, 01);
                                                    // Invoices dated before the fixed cutoff are
                                                    // skipped, though their numbers already sit in
                                                    // LSzamlak, so later files with the same number are
                                                    // skipped too.
                                                    if (valoszamladatum < alapdatum)
                                                    {
                                                        continue;
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                                // The performance date is searched in this order:
                                                // invoiceDeliveryDate, invoiceDeliveryPeriodEnd,
                                                // invoiceIssueDate, modificationIssueDate and
                                                // annulmentTimestamp.
                                                XmlNode xnode_kelte = xdoc.SelectSingleNode("//*[local-name()='invoiceDeliveryDate']");
                                                if (xnode_kelte == null)
                                                {
                                                    xnode_kelte = xdoc.SelectSingleNode("//*[local-name()='invoiceDeliveryDate']");
                                                }
                                                if (xnode_kelte == null)
                                                {
                                                    xnode_kelte = xdoc.SelectSingleNode("//*[local-name()='invoiceDeliveryPeriodEnd']");
                                                }
                                                if (xnode_kelte == null)
                                                {
                                                    xnode_kelte = xdoc.SelectSingleNode("//*[local-name()='invoiceIssueDate']");
                                                }
                                                if (xnode_kelte == null)
                                                {
                                                    xnode_kelte = xdoc.SelectSingleNode("//*[local-name()='modificationIssueDate']");
                                                }
                                                if (xnode_kelte == null)
                                                {
                                                    xnode_kelte = xdoc.SelectSingleNode("//*[local-name()='annulmentTimestamp']");
                                                }
                                                string Teljesites = "";
                                                string operation = "";
                                                if (xnode_kelte != null)
                                                {
                                                    // Unlike the issue date, this text is not cut to 10
                                                    // characters; only its dashes become dots.
                                                    Teljesites = xnode_kelte.InnerText.Replace("-", ".");
                                                }
                                                // XML comments are read as ';'-separated key:value
                                                // parts, and the text after the first ':' is
                                                // trimmed.
                                                if (xdoc.SelectNodes("//comment()") != null)
                                                {
                                                    foreach (XmlComment comment in xdoc.SelectNodes("//comment()"))
                                                    {
                                                        string[] scomm = comment.Value.Split(';');
                                                        foreach (string s1 in scomm)
                                                        {
                                                            if (s1.Contains("softwareName"))
                                                            {
                                                                // For example, a comment "softwareName: X;
                                                                // softwareId: Y" gives GyartoProgram "X" and FPId
                                                                // "Y". When several parts contain a key, the last
                                                                // one wins.
                                                                GyartoProgram = s1.Substring(s1.IndexOf(':') + 1).Trim();
                                                            }
                                                            if (s1.Contains("softwareId"))
                                                            {
                                                                FPId = s1.Substring(s1.IndexOf(':') + 1).Trim();
                                                            }
                                                            if (s1.Contains("cegkod"))
                                                            {
                                                                Cegkod = s1.Substring(s1.IndexOf(':') + 1).Trim();
                                                            }
                                                            if (s1.Contains("operation"))
                                                            {
                                                                operation = s1.Substring(s1.IndexOf(':') + 1).Trim();
                                                            }
                                                        }
                                                    }
                                                }
                                                // Küldés rákérdezés
                                                CQInvoiceData Leker1 = new CQInvoiceData(FoSender, mRIDPrefix, mtax, muser, mpassword, msignkey, szamlaszam, FoSender.RFoInterfesz);
                                                Leker1.indit(false);
                                                if (Leker1.befogadva == true)
                                                {
                                                    // The second query is made only for an accepted
                                                    // invoice; it uses the submission time stamp,
                                                    // transaction id and index returned by the first.
                                                    CQID Leker1ID = new CQID(FoSender, mRIDPrefix, mtax, muser, mpassword, msignkey, Leker1.feladasTimeStamp, Leker1.trid, Leker1.index, FoSender.RFoInterfesz, false);
                                                    Leker1ID.Indit();
                                                    string feldatum = Leker1.feladasDatuma;
                                                    string vtaxnumber = Leker1.vevoadoszama;
                                                    // The operation and issue date from the service
                                                    // replace the values read from the file's comments
                                                    // and date elements.
                                                    operation = Leker1ID.operation;
                                                    string currency = Leker1.penznem;
                                                    string netto = Leker1ID.netto;
                                                    string afahuf = Leker1.afahuf;
                                                    szamlakelte = Leker1ID.szamlakelte.Replace("-", ".");
                                                    string Trszam = Leker1.trid;
                                                    string Tetel = Leker1.index;
                                                    string arfolyam = Leker1.arfolyam;
                                                    string hibafajl = "";
                                                    string Status = "";
                                                    // Warning files are matched by transaction id and
                                                    // item index: trid T1 and index 2 give
                                                    // "qisT1_2_*.txt" in the company's hiba folder.
                                                    string filter = "qis" + Trszam + "_" + Tetel + "_*.txt";
                                                    string[] hfiles = new string[0];
                                                    if (Directory.Exists(mrootpath + "hiba"))
                                                    {
                                                        hfiles = Directory.GetFiles(mrootpath + "hiba", filter);
                                                    }
                                                    string hfname = "";
                                                    // Any match marks the row DONE_WARN and stores the
                                                    // first match's file name; with no hiba folder or no
                                                    // match the status is DONE.
                                                    if (hfiles.Count() > 0)
                                                    {
                                                        hfname = hfiles[0].Substring(hfiles[0].LastIndexOf(Path.DirectorySeparatorChar) + 1);
                                                        Status = "DONE_WARN";
                                                    }
                                                    else
                                                    {
                                                        Status = "DONE";
                                                    }
                                                    // This text is shown in the list when the invoice
                                                    // already has a row.
                                                    string muvelet = "az adat nem hiányzik";
                                                    // A row counts as present when adoszam, trszam,
                                                    // tetel and szamla all match, in either the current
                                                    // table or the archive. FilterValue doubles single
                                                    // quotes so a quote in a value cannot end the filter
                                                    // literal.
                                                    DataRow[] drmonitor = mDSNaplo.dtMonitor.Select("adoszam='" + FilterValue(mttax) + "' and trszam='" + FilterValue(Trszam) + "' and tetel='" + FilterValue(Tetel) + "' and szamla='" + FilterValue(szamlaszam) + "'  ");
                                                    DataRow[] drarchive = dtAMon.Select("adoszam='" + FilterValue(mttax) + "' and trszam='" + FilterValue(Trszam) + "' and tetel='" + FilterValue(Tetel) + "' and szamla='" + FilterValue(szamlaszam) + "'  ");
                                                    if (drmonitor.Count() == 0 && drarchive.Count() == 0)
                                                    {
                                                        System.Data.DataRow drNew = mDSNaplo.dtMonitor.NewRow();
                                                        drNew["adoszam"] = mttax;
                                                        drNew["datum"] = feldatum;
                                                        drNew["softname"] = GyartoProgram;
                                                        drNew["softid"] = FPId;
                                                        drNew["cegkod"] = Cegkod;
                                                        // Restored rows get "-" as rid and "OK" as kuldes,
                                                        // because these rows are rebuilt from the file and
                                                        // the service replies, not from a send made by this
                                                        // program.
                                                        drNew["rid"] = "-";
                                                        drNew["kuldes"] = "OK";
                                                        drNew["trszam"] = Trszam;
                                                        drNew["szamla"] = szamlaszam;
                                                        drNew["operation"] = operation;
                                                        drNew["teljesites"] = Teljesites;
                                                        drNew["keltezes"] = szamlakelte;
                                                        drNew["tetel"] = Tetel;
                                                        drNew["xmlfile"] = sfname.Substring(sfname.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                                                        drNew["hfile"] = hfname;
                                                        drNew["status"] = Status;
                                                        // The rows read from monitor.xml were accepted on
                                                        // load, so only the rows added here have the Added
                                                        // state that button2_Click selects.
                                                        mDSNaplo.dtMonitor.Rows.Add(drNew);
                                                        muvelet = "a számla helyreállítva";
                                                        helyreallitottadat++;
                                                    }
                                                    // The list line's status follows whether a warning
                                                    // file was found; the text "helyreállítva" in
                                                    // muvelet makes listBox1_DrawItem draw the line in
                                                    // red.
                                                    if (hfname == "")

                                                    {

                                                        await Task.Run(() =>
                                                        {
                                                            return myMon.Invoke((MethodInvoker)(() => { listBox1.Items.Insert(0, mttax + " " + szamlaszam + " " + operation + " " + szamlakelte + " " + Trszam + " DONE " + muvelet); }));
                                                        }
                                                        );
                                                    }
                                                    else
                                                    {
                                                        await Task.Run(() =>
                                                        {
                                                            return myMon.Invoke((MethodInvoker)(() => { listBox1.Items.Insert(0, mttax + " " + szamlaszam + " " + operation + " " + szamlakelte + " " + Trszam + " DONE_WARN " + muvelet); }));
                                                        }
                                                        );
                                                    }
                                                }
                                                else
                                                {
                                                    // For an invoice the service did not accept, its
                                                    // error message is listed when there is one,
                                                    // otherwise a line marking the invoice with "NINCS
                                                    // FELADVA".
                                                    if (Leker1.hibaUzenet != "")
                                                    {
                                                        await Task.Run(() =>
                                                        {
                                                            return myMon.Invoke((MethodInvoker)(() => { listBox1.Items.Insert(0, Leker1.hibaUzenet); }));
                                                        });
                                                    }
                                                    else
                                                    {
                                                        await Task.Run(() =>
                                                        {
                                                            return myMon.Invoke((MethodInvoker)(() => { listBox1.Items.Insert(0, mttax + " " + szamlaszam + " NINCS FELADVA"); }));
                                                        });
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Files that failed to load are written to <AppData>/galrarel/tmp/hiba.txt, which needs
            // the tmp folder to exist, and are shown in a separate window.
            if (HibasFajlok.Count > 0)
            {
                // The error list goes to a fixed file name, so each run with unreadable files
                // overwrites the previous one.
                File.WriteAllLines(mcpath + "/tmp/hiba.txt", HibasFajlok.ToArray());
                HibaNez FormHibaNez = new HibaNez(mcpath + "/tmp/hiba.txt", "JTETT mappában talált hibás fájlok", "Számlaszám: ", "");
                FormHibaNez.Show();
            }
            // Any list line counts here, including an archive read error, so the "no XML files"
            // message appears only when nothing at all was listed.
            if (listBox1.Items.Count == 0)
            {
                await Task.Run(() =>
                {
                    return myMon.Invoke((MethodInvoker)(() => { listBox1.Items.Insert(0, "Nem találtam a JTETT mappában XML fájlokat az adott időszakban."); }));
                });
            }
            // The count is shown and announced, but nothing is written until Mentés is pressed.
            textRecoverNumber.Text = helyreallitottadat.ToString();
            if (helyreallitottadat > 0)
            {
                MessageBox.Show(helyreallitottadat.ToString() + " adat sikeresen helyreállítva!\n Mentse el az adatokat a MENTÉS gombbal!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("Nincs helyreállítandó adat!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            button1.Enabled = true;
        }
        private void button2_Click(object sender, EventArgs e)
        {
            // Nothing is written unless the last restore run added rows; pressing Mentés before
            // any run just shows the notice and closes.
            if (helyreallitottadat > 0)
            {
                try
                {
                    if (File.Exists(mszamlaxml_path + "monitor.xml"))
                    {
                        // CreateDirectory does nothing when LOG already exists, so the move below
                        // always has a target folder.
                        Directory.CreateDirectory(mszamlaxml_path + "LOG");
                        // The old file is kept as LOG/monitorm followed by the first 12 characters
                        // of the current time stamp and ".xml".
                        File.Move(mszamlaxml_path + "monitor.xml", mszamlaxml_path + "LOG/monitorm" + FoSender.idobelyeg(System.DateTime.Now).Substring(0, 12) + ".xml");
                    }
                    // The schema is written with the data, so a later ReadXml into the table gets
                    // the column types back.
                    mDSNaplo.dtMonitor.WriteXml(mszamlaxml_path + "monitor.xml", System.Data.XmlWriteMode.WriteSchema);
                    // The running program still holds its table without the restored rows: it
                    // takes them in and saves, so its later saves keep them and its own new rows.
                    Form1.monitor_potlasa(mDSNaplo.dtMonitor.Select("", "", DataViewRowState.Added));
                    MessageBox.Show("A helyreállított adatok sikeresen mentve.\n Indítsa újra a GALRAREL-ot!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // The run is logged to the program's log only after the save and the hand-over
                    // to Form1 both succeeded.
                    Form1.dvnaploba_ir("Adatok helyreállítása lefutott." + helyreallitottadat.ToString() + " adat helyreállítva", false);
                }
                catch (Exception ex)
                {
                    // The old monitor.xml may already be in LOG/, the new one not written: no
                    // notice goes out and the window stays open, so Mentés can be pressed again.
                    MessageBox.Show("A helyreállított adatok mentése nem sikerült!\n" + ex.Message, "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // A notice with the number of restored rows is mailed after a successful save.
                List<string> LKuld = new List<string>();
                LKuld.Add("A MONITOR.XML-be " + helyreallitottadat.ToString() + " tétel helyreállításra került!");
                // mEmail, mSupportEmail, mTaxName, mtax and mCsopTax hold the values of the last
                // company folder read in button1_Click, even when several companies were
                // processed.
                FoSender.dvemailkuld(mEmail, mSupportEmail, "RECOVER", "MONITOR.XML helyreállítás a(z) " + mTaxName + " cégnél", LKuld, null, 0, mTaxName, mtax, mEmail, "", "", mCsopTax);
            }
            else
            {
                MessageBox.Show("Nem kellett számlát pótolni az adott időszakban.", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // The window closes after a successful save or when there was nothing to save; after a
            // failed save it stays open.
            Close();
        }
        private void MonitorRecover_Load(object sender, EventArgs e)
        {
            // Sets the reference used by the Invoke calls in button1_Click, so a restore cannot
            // run before the window has loaded.
            myMon = this;
            try
            {
                // Filled from the static Form1 path, while button1_Click scans the folders of the
                // path passed to the constructor.
                string[] dirs = Directory.GetDirectories(Form1.mszamlaxml_path);
                foreach (string dir in dirs)
                {
                    int value;
                    string fname = dir.Substring(dir.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                    bool res = int.TryParse(fname, out value);
                    string mtax = string.Empty;
                    string mname = "";
                    if (res == true)
                    {
                        if (File.Exists(dir + "/nav.ini"))
                        {
                            IniFile ini = new IniFile(dir + "/nav.ini");
                            mtax = ini.IniReadValue("connection", "tax");
                            // Same rule as in button1_Click: a company whose tax value is shorter
                            // than 8 characters is not listed.
                            if (mtax.Length < 8)
                            {
                                continue;
                            }
                            mtax = mtax.Substring(0, 8);
                            mname = ini.IniReadValue("connection", "name");
                            // Each entry is inserted at the top, so the list ends up in reverse
                            // folder order, with the designer's "MIND" entry last.
                            cbAdoszam.Items.Insert(0, mtax + " " + mname);
                        }
                    }
                }
            }
            catch(Exception e1)
            {
                // Any folder or ini read error is swallowed, and the list keeps whatever entries
                // were added before the error.
                string ujs = e1.Message;
            }
            if (cbAdoszam.Items.Count > 0)
            {
                // The list always holds at least the designer's "MIND", so the default is the last
                // company folder enumerated, or "MIND" when none was found.
                cbAdoszam.Text = cbAdoszam.Items[0].ToString();
            }
        }
        /// <summary>
        /// While formatting is on, an item of 8 or more characters is shown as only its first 8
        /// characters, the tax number; "MIND" is shorter and stays whole.
        /// </summary>
        private void cbAdoszam_Format(object sender, ListControlConvertEventArgs e)
        {
            if (e.ListItem.ToString().Length >= 8)
            {
                e.Value = e.Value.ToString().Substring(0, 8);
            }
        }
        private void cbAdoszam_DropDown(object sender, EventArgs e)
        {
            // Turning formatting off while the list is open shows full "tax name" entries;
            // DropDownClosed turns it back on so the box shows only the tax number.
            cbAdoszam.FormattingEnabled = false;
        }
        private void cbAdoszam_DropDownClosed(object sender, EventArgs e)
        {
            cbAdoszam.FormattingEnabled = true;
        }
        /// <summary>
        /// Owner draw paints each line at its bounds in the control text colour, or in red when the
        /// line contains "helyreállítva", the text used for restored invoices.
        /// </summary>
        private void listBox1_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            Color drawitemcolor = SystemColors.ControlText;
            // Index -1 is passed when the list has nothing to draw, so the item text is read only
            // for a valid index.
            if (listBox1.Items.Count > 0 && e.Index >= 0 && listBox1.Items[e.Index].ToString().Contains("helyreállítva"))
            {
                drawitemcolor = Color.Red;
            }
            e.DrawBackground();
            Graphics g = e.Graphics;
            if (listBox1.Items.Count > 0 && e.Index >= 0)
            {
                using (SolidBrush ecset = new SolidBrush(drawitemcolor))
                {
                    g.DrawString(listBox1.Items[e.Index].ToString(), e.Font, ecset, new PointF((float)(e.Bounds.X), (float)(e.Bounds.Y)));
                }
            }
            e.DrawFocusRectangle();
        }
        /// <summary>
        /// Prepares a value for a quoted DataTable.Select literal: null becomes "", and each single
        /// quote is doubled, so "AB'1" becomes "AB''1".
        /// </summary>
        private static string FilterValue(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
    }
}
