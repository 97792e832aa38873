/*
 * Lets the user check a tax number with a stored company connection. On load it scans the root
 * folder for company folders, fills the combo box and keeps the folder paths in a parallel list.
 * On click it validates the entered number and reads the chosen folder's credentials into a
 * Company. It then builds TQTaxnumber on a worker thread and prints validity, name, address and
 * extra lines, or the error text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace galrarel
{
    /// <summary>
    /// Checks a tax number at NAV (queryTaxpayer through TQTaxnumber) with the technical user of
    /// the company chosen from the invoice root's company folders.
    /// </summary>
    public partial class QTaxPayer : Form
    {
        /// <summary>
        /// Supplies RFoInterfesz for each Company built here.
        /// </summary>
        Form1 FoSender;
        string mRootPath;
        string mRIDPrefix;
        // The company folders in the order of cbCeg's items.
        List<string> mappak = new List<string>();

        public QTaxPayer(Form1 sender, string proot, string pRID)
        {
            FoSender = sender;
            mRootPath = proot;
            mRIDPrefix = pRID;
            InitializeComponent();
        }

        private void QTaxPayer_Load(object sender, EventArgs e)
        {
            // Company folders: numeric names holding a nav.ini, e.g. <root>/12345678.
            try
            {
                // Any exception, e.g. an unreadable root, ends the scan silently, and companies
                // found before it stay listed. Folders whose tax has fewer than 8 characters are
                // skipped in both lists, so mappak stays index-aligned with cbCeg.
                foreach (string dir in Directory.GetDirectories(mRootPath))
                {
                    int d;
                    if (int.TryParse(Path.GetFileName(dir), out d) && File.Exists(dir + "/nav.ini"))
                    {
                        IniFile ini = new IniFile(dir + "/nav.ini");
                        string tax = ini.IniReadValue("connection", "tax");
                        if (tax.Length >= 8)
                        {
                            cbCeg.Items.Add(tax.Substring(0, 8) + " " + ini.IniReadValue("connection", "name"));
                            mappak.Add(dir);
                        }
                    }
                }
            }
            catch
            {
            }
            if (cbCeg.Items.Count > 0)
            {
                cbCeg.SelectedIndex = 0;
            }
            else
            {
                // With no company the button is disabled, and the message names the root that was
                // scanned.
                btLeker.Enabled = false;
                textEredmeny.Text = "Nincs rögzített NAV kapcsolódási adat (" + mRootPath + ")!";
            }
        }

        /// <summary>
        /// The chosen company's credentials. With a group tax number its first 8 digits log in,
        /// as everywhere else in the program.
        /// </summary>
        private Company ceg(string dir)
        {
            IniFile ini = new IniFile(dir + "/nav.ini");
            Company c = new Company();
            // Substring throws when tax has fewer than 8 characters; btLeker_Click catches that.
            // E.g. tax "12345678-2-41" with grouptax "17781234-5-44" logs in as 17781234 and keeps
            // 12345678 in csopadoszam.
            c.adoszam = ini.IniReadValue("connection", "tax").Substring(0, 8);
            string csop = ini.IniReadValue("connection", "grouptax");
            if (csop.Length >= 8)
            {
                c.csopadoszam = c.adoszam;
                c.adoszam = csop.Substring(0, 8);
            }
            c.CompanyName = ini.IniReadValue("connection", "name");
            c.user = ini.IniReadValue("connection", "user");
            c.password = ini.IniReadValue("connection", "password");
            if (c.password != string.Empty)
            {
                // Only non-empty values are decrypted, so a missing password or sign key stays
                // empty.
                c.password = StringCipher.Decrypt(c.password, "CIPHER_KEY_PLACEHOLDER");
            }
            c.signkey = ini.IniReadValue("connection", "signkey");
            if (c.signkey != string.Empty)
            {
                c.signkey = StringCipher.Decrypt(c.signkey, "CIPHER_KEY_PLACEHOLDER");
            }
            c.interfesz = FoSender.RFoInterfesz;
            c.RID = mRIDPrefix;
            // rootpath ends with a slash, unlike the folder paths kept in mappak.
            c.rootpath = dir + "/";
            return c;
        }

        private async void btLeker_Click(object sender, EventArgs e)
        {
            string adoszam = textAdoszam.Text.Trim();
            long szam;
            // Only the first 8 characters must parse as a number, so "12345678-1-42" passes and is
            // cut to "12345678".
            if (adoszam.Length < 8 || !long.TryParse(adoszam.Substring(0, 8), out szam))
            {
                textEredmeny.Text = "Az adószám első 8 karaktere számjegy kell legyen!";
                textAdoszam.Focus();
                return;
            }
            adoszam = adoszam.Substring(0, 8);
            Company c;
            try
            {
                // Credentials are read again at each click, so nav.ini edits apply without
                // reopening the window; read errors are shown instead of querying.
                c = ceg(mappak[cbCeg.SelectedIndex]);
            }
            catch (Exception ex)
            {
                textEredmeny.Text = "A kapcsolódási adatok nem olvashatók: " + ex.Message;
                return;
            }
            btLeker.Enabled = false;
            textEredmeny.Text = "Lekérdezés folyamatban ...";
            // TQTaxnumber is built on a thread-pool thread so the window keeps painting; the code
            // after the await resumes on the UI thread.
            TQTaxnumber t = await Task.Run(() => new TQTaxnumber(adoszam, new Company[] { c }));
            // The window may be closed during the wait, and touching its disposed controls
            // afterwards would throw.
            if (IsDisposed)
            {
                return;
            }
            btLeker.Enabled = true;
            List<string> sorok = new List<string>();
            // An error text takes precedence over Ervenyes.
            if (t.HibaUzenet != string.Empty)
            {
                sorok.Add(adoszam + " - Az adószám nem ellenőrizhető (Hibakód:" + t.HibaUzenet + ")");
            }
            else if (t.Ervenyes)
            {
                sorok.Add(adoszam + " - ÉRVÉNYES");
                sorok.Add("Név: " + t.adozoNeve);
                sorok.Add("Cím: " + t.adozoCime);
                foreach (string info in t.Info)
                {
                    sorok.Add(info);
                }
            }
            else
            {
                sorok.Add(adoszam + " - NEM ÉRVÉNYES");
            }
            textEredmeny.Text = string.Join(Environment.NewLine, sorok.ToArray());
        }

        private void btBezar_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
