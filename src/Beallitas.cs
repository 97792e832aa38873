/*
 * Settings dialog backed by ini/galrarel.ini under the directory passed to the constructor. Load
 * writes a full set of defaults if that file is missing, then copies each key into its control. OK
 * checks that the invoice folder exists and writes every key back. It then pushes the new values
 * into static fields on Form1 and into the owning Form1 instance, records the invoice path in
 * dnreg.ini, and closes. The Validating handlers keep focus in the frequency and limit boxes until
 * their text parses and is in range.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace galrarel
{
    public partial class Beallitas : Form
    {
        public static string miRIDprefix;
        public static string miXMLPath;
        public static string miConFreq;
        public  string regPath;
        string mpath;
        Form1 FoSender;

        /// <summary>
        /// The sender must be a Form1, or the cast throws InvalidCastException; OK later calls back
        /// into that instance.
        /// </summary>
        public Beallitas(object sender, string ppath)
        {
            FoSender = (Form1)sender;
            InitializeComponent();
            mpath = ppath;
        }

        private void Beallitas_Load(object sender, EventArgs e)
        {
            // regPath is set only here, so the OK handler depends on Load having run before it
            // builds the dnreg.ini path.
            regPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/galrarel";
            Directory.CreateDirectory(mpath + "/ini");
            int i;
            string s;
            IniFile fn = new IniFile(mpath + "/ini/galrarel.ini");
            // Defaults are written only when the whole file is absent; an existing file keeps
            // whatever keys it has.
            if (!File.Exists(mpath + "/ini/galrarel.ini"))
            {
                fn.IniWriteValue("param", "invoicepath", "f:/navszla/");
                fn.IniWriteValue("param", "offlinedir", @"nav2016");
                fn.IniWriteValue("param", "ridprefix", "RID");
                fn.IniWriteValue("param", "confreq", "20");
                fn.IniWriteValue("param", "invoicemax", "100");
                fn.IniWriteValue("param", "proxy", "");
                fn.IniWriteValue("param", "proxyport", "");
                fn.IniWriteValue("param", "teszt", "0");
                fn.IniWriteValue("param", "autinvq", "1");
                fn.IniWriteValue("param", "jtendoperc", "480");
                fn.IniWriteValue("param", "hibasjelent", "0");
            }
            textInvoicePath.Text = fn.IniReadValue("param", "invoicepath");
            textRIDP.Text = fn.IniReadValue("param", "ridprefix");
            textOffline.Text = fn.IniReadValue("param", "offlinedir");
            textRIDP.Text = fn.IniReadValue("param", "ridprefix");
            textProxy.Text= fn.IniReadValue("param", "proxy");
            textProxyport.Text = fn.IniReadValue("param", "proxyport");
            textJtendoPerc.Text = fn.IniReadValue("param", "jtendoperc");

            // Any value other than exactly "0", including an empty one, leaves the box checked, so
            // a missing teszt key turns test mode on.
            s = fn.IniReadValue("param", "teszt");
            cbTeszt.Checked = true;
            if (s == "0")
            {
                cbTeszt.Checked = false;
            }
            s = fn.IniReadValue("param", "autinvq");
            cbAutleker.Checked = true;
            if (s == "0")
            {
                cbAutleker.Checked = false;
            }
            // Unlike teszt and autinvq, an empty hibasjelent value means unchecked; only a
            // non-empty value other than "0" checks it.
            s = fn.IniReadValue("param", "hibasjelent");
            if (s == "")
            {
                cbHibasJelent.Checked = false;
            }
            else
            {
                cbHibasJelent.Checked = true;
                if (s == "0")
                {
                    cbHibasJelent.Checked = false;
                }
            }

            // Convert.ToInt16 throws on text that is not a number or lies outside -32768..32767,
            // and then the box falls back to 20. A stored " 025" is shown as "25". No 10-60 range
            // check happens here; that check runs only when focus leaves the box.
            try
            {
                s = fn.IniReadValue("param", "confreq");
                i = Convert.ToInt16(s);
                textConFreq.Text = i.ToString();
            }
            catch
            {
                textConFreq.Text = "20";
            }
            try
            {
                s = fn.IniReadValue("param", "invoicemax");
                i = Convert.ToInt16(s);
                // Unlike confreq, the raw text is shown after parsing succeeds, so the number is
                // not normalised.
                textInvoiceMax.Text = s;
            }
            catch
            {
                textInvoiceMax.Text = "100";
            }


        }

        /// <summary>
        /// Saves the settings. If the folder check fails, nothing is written and the dialog stays
        /// open.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // mentes
            if (!Directory.Exists(textInvoicePath.Text))
            {
                MessageBox.Show("A megadott útvonal nem létezik!", "HIBA", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Directory.CreateDirectory(mpath + "/ini");
            int i, j;
            IniFile fn = new IniFile(mpath + "/ini/galrarel.ini");
            fn.IniWriteValue("param", "invoicepath", textInvoicePath.Text);
            fn.IniWriteValue("param", "offlinedir", textOffline.Text);
            // invoicemax is written as typed and is not parsed again here; only its Validating
            // handler checks it.
            fn.IniWriteValue("param", "invoicemax", textInvoiceMax.Text);
            fn.IniWriteValue("param", "ridprefix", textRIDP.Text);
            fn.IniWriteValue("param", "proxy", textProxy.Text);
            fn.IniWriteValue("param", "proxyport", textProxyport.Text);
            try
            {
                // Parsed again so that text that bypassed validation is still stored as a number;
                // it falls back to 20.
                i = Convert.ToInt16(textConFreq.Text);
            }
            catch
            {
                i = 20;
            }
            fn.IniWriteValue("param", "confreq", i.ToString());
            if (cbTeszt.Checked)
            {
                // Test mode takes its address from Form1.beallitott_cim, with the public test URL
                // as the second argument, while production uses a fixed URL.
                FoSender.RFoInterfesz = Form1.beallitott_cim("tesztinterfesz", "https://api-test.onlineszamla.nav.gov.hu");
                fn.IniWriteValue("param", "teszt", "1");
                
            }
            else
            {
                FoSender.RFoInterfesz = "https://api.onlineszamla.nav.gov.hu";
                fn.IniWriteValue("param", "teszt", "0");
            }
            FoSender.gbKapcsolat_set("Kapcsolat: " + FoSender.RFoInterfesz);

            if (cbAutleker.Checked)
            {
                fn.IniWriteValue("param", "autinvq", "1");
            }
            else
            {
                fn.IniWriteValue("param", "autinvq", "0");
            }

            // An empty or non-numeric minute value is saved as 480 instead of being rejected.
            j = 480;
            try
            {
                j = Convert.ToInt16(textJtendoPerc.Text);
            }
            catch
            {
                j = 480;
            }
            fn.IniWriteValue("param", "jtendoperc", j.ToString());
            if (cbHibasJelent.Checked)
            {
                fn.IniWriteValue("param", "hibasjelent", "1");
                Form1.RHibasJelent = true;
            }
            else
            {
                fn.IniWriteValue("param", "hibasjelent", "0");
                Form1.RHibasJelent = false;
            }

            // Directory.Exists already rejected empty text, so Length - 1 is at least 0. The ini
            // key was written above without this appended slash, while Form1 and dnreg.ini get
            // the path with it.
            if (textInvoicePath.Text.Substring(textInvoicePath.Text.Length - 1, 1) != "/")
            {
                textInvoicePath.Text += "/";
            }

            // These static Form1 fields take effect without a restart. The path passed here
            // carries the trailing slash added above.
            Form1.mszamlaxml_path = textInvoicePath.Text;
            Form1.mRIDPrefix = textRIDP.Text;
            Form1.jtendoPerc = j;
            FoSender.gbFelad_set();

            IniFile regfn = new IniFile(regPath + "/dnreg.ini");
            regfn.IniWriteValue("REGISTRY", "run", textInvoicePath.Text.Trim());

            Close();

        }

        /// <summary>
        /// Accepts 10 to 60 inclusive: "5" and "61" are rejected with the range message. "abc" and
        /// "40000", which overflows Int16, both get the not-a-number message. Setting e.Cancel
        /// keeps focus in the box.
        /// </summary>
        private void textConFreq_Validating(object sender, CancelEventArgs e)
        {
            int i = 0;
            try
            {
                i = Convert.ToInt16(textConFreq.Text);
            }
            catch
            {
                e.Cancel = true;
                textConFreq.Select(0, textConFreq.Text.Length);
                MessageBox.Show("A kapcsolat gyakorisága csak szám lehet!", "HIBA", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (i < 10 || i > 60)
            {
                e.Cancel = true;
                textConFreq.Select(0, textConFreq.Text.Length);
                MessageBox.Show("A kapcsolat gyakorisága 10 - 60 lehet!", "HIBA", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void textInvoiceMax_Validating(object sender, CancelEventArgs e)
        {
            int i = 0;
            try
            {
                i = Convert.ToInt16(textInvoiceMax.Text);
            }
            catch
            {
                e.Cancel = true;
                textInvoiceMax.Select(0, textInvoiceMax.Text.Length);
                MessageBox.Show("A tranzakció számla limit csak szám lehet!", "HIBA", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Rejects 0 and negatives. The upper bound is Int16's 32767, because larger input
            // fails to parse above.
            if (i < 1)
            {
                e.Cancel = true;
                textInvoiceMax.Select(0, textInvoiceMax.Text.Length);
                MessageBox.Show("A tranzakció számla limit csak pozitív egész szám lehet!", "HIBA", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void textOffline_Validating(object sender, CancelEventArgs e)
        {
            
        }

        /// <summary>
        /// Closes without writing anything. Because the button keeps its default CausesValidation,
        /// an invalid frequency or limit box must be corrected before this click goes through.
        /// </summary>
        private void btMegsem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btFolder_Click(object sender, EventArgs e)
        {
           
            FolderBrowserDialog f = new FolderBrowserDialog();
            if (f.ShowDialog() == DialogResult.OK)
            {
                // The selected path has no trailing slash; the OK handler appends "/" before
                // passing it on.
                textInvoicePath.Text = f.SelectedPath;
            }
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void textInvoicePath_Validating(object sender, CancelEventArgs e)
        {
            
            
        }

        /// <summary>
        /// The designer hides button2, so this handler runs only if the button is made visible. It
        /// shows a fixed notice in a modal MessageForm.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            string s = "Sikertelen levélküldés! Kérem egyeztessen a rendszergazdával a \n"+
                "26-os port engedélyeztetése érdekében! \n\n"+
                "Kérem, hogy a regisztrációhoz küldje el a cég adószámát, \n"+
                "nevét, kapcsolattartó e-mail címét és a termékazonosítót a \n"+ 
                "support@vendor.example e-mail címre!";
            MessageForm ek = new MessageForm(this, s, 2, "");
            ek.ShowDialog();
        }

        private void Beallitas_KeyDown(object sender, KeyEventArgs e)
        {

        }

    }

}
