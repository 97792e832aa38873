using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace galrarel
{
    /// <summary>
    /// One company's NAV connection data in &lt;folder&gt;/nav.ini [connection]. The password and
    /// the two keys are stored through StringCipher. Opened with a company folder (with or
    /// without a trailing '/') to edit it, with string.Empty or (tax, name, e-mail) for a new
    /// company, whose folder becomes &lt;root&gt;&lt;first 8 digits of tax&gt;, or with "Egyedi" for the
    /// ad-hoc connection kept in &lt;root&gt;Egyedi/nav.in.
    /// </summary>
    public partial class Fadoszam : Form
    {
        string mfolder;
        string minifile;
        bool egyedi = false;

        public Fadoszam(string pfolder)
        {
            InitializeComponent();
            if (pfolder == "Egyedi")
            {
                egyedi = true;
                mfolder = Form1.mszamlaxml_path + "Egyedi";
                minifile = mfolder + "/nav.in";
                Text = "NAV kapcsolódási adatok - Egyedi adószám";
            }
            else if (pfolder != string.Empty)
            {
                mfolder = pfolder.TrimEnd('/');
                minifile = mfolder + "/nav.ini";
                // The folder is named by the tax number, so it cannot change here.
                textAdoszam.ReadOnly = true;
            }
            else
            {
                mfolder = string.Empty;
                minifile = string.Empty;
                Text = "NAV kapcsolódási adatok - Új adózó";
            }
        }

        public Fadoszam(string padoszam, string pcegnev, string pemail) : this(string.Empty)
        {
            textAdoszam.Text = padoszam;
            textNev.Text = pcegnev;
            textEmail.Text = pemail;
        }

        private void Fadoszam_Load(object sender, EventArgs e)
        {
            if (minifile != string.Empty && File.Exists(minifile))
            {
                IniFile ini = new IniFile(minifile);
                textAdoszam.Text = ini.IniReadValue("connection", "tax");
                textCsopAdoszam.Text = ini.IniReadValue("connection", "grouptax");
                textNev.Text = ini.IniReadValue("connection", "name");
                textEmail.Text = ini.IniReadValue("connection", "email");
                textSemail.Text = ini.IniReadValue("connection", "semail");
                textMegrendelo.Text = ini.IniReadValue("connection", "megrendelo");
                textUser.Text = ini.IniReadValue("connection", "user");
                textJelszo.Text = visszafejt(ini.IniReadValue("connection", "password"));
                textSignkey.Text = visszafejt(ini.IniReadValue("connection", "signkey"));
                textExchangekey.Text = visszafejt(ini.IniReadValue("connection", "exchangekey"));
                if (!egyedi)
                {
                    Text = "NAV kapcsolódási adatok - " + textAdoszam.Text + " " + textNev.Text;
                }
            }
            else if (minifile == string.Empty && Form1.myform1 != null)
            {
                // A new company gets the support address and orderer the program already uses.
                textSemail.Text = Form1.myform1.RFoSemail;
                textMegrendelo.Text = Form1.myform1.RFoMegrendelo;
            }
            // The XML flags live in the company's nav.ini, so they can be set once it exists.
            btXmlBeallitas.Enabled = !egyedi && mfolder != string.Empty;
        }

        /// <summary>
        /// An empty value stays empty; a value that cannot be decrypted is shown empty, so it has
        /// to be typed again.
        /// </summary>
        private string visszafejt(string titkos)
        {
            if (titkos == string.Empty)
            {
                return string.Empty;
            }
            try
            {
                return StringCipher.Decrypt(titkos, "CIPHER_KEY_PLACEHOLDER");
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// At least 8 characters of which the first 8 are digits, e.g. 12345678 or 12345678-2-42.
        /// Readers cut the first 8 characters and the company folder is named by them.
        /// </summary>
        private static bool adoszamjo(string adoszam)
        {
            if (adoszam.Length < 8)
            {
                return false;
            }
            for (int i = 0; i < 8; i++)
            {
                if (!char.IsDigit(adoszam[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The names of the required fields that are empty or wrong; an empty list means the data
        /// can be saved.
        /// </summary>
        private List<string> hianyzo()
        {
            List<string> hiany = new List<string>();
            if (!adoszamjo(textAdoszam.Text.Trim()))
                hiany.Add("adószám (legalább 8 számjegy)");
            if (textCsopAdoszam.Text.Trim() != string.Empty && !adoszamjo(textCsopAdoszam.Text.Trim()))
                hiany.Add("csoportos adószám (legalább 8 számjegy)");
            if (textEmail.Text.Trim() == string.Empty)
                hiany.Add("e-mail cím");
            if (textUser.Text.Trim() == string.Empty)
                hiany.Add("technikai felhasználó");
            if (textJelszo.Text == string.Empty)
                hiany.Add("jelszó");
            if (textSignkey.Text.Trim() == string.Empty)
                hiany.Add("aláírókulcs");
            if (textExchangekey.Text.Trim() == string.Empty)
                hiany.Add("cserekulcs");
            return hiany;
        }

        private void btMentes_Click(object sender, EventArgs e)
        {
            List<string> hiany = hianyzo();
            if (hiany.Count > 0)
            {
                labelHiba.Text = "Nem menthető, hiányzik vagy hibás: " + string.Join(", ", hiany.ToArray());
                return;
            }
            string adoszam = textAdoszam.Text.Trim();
            try
            {
                if (mfolder == string.Empty)
                {
                    string ujfolder = Form1.mszamlaxml_path + adoszam.Substring(0, 8);
                    if (File.Exists(ujfolder + "/nav.ini"))
                    {
                        labelHiba.Text = "A(z) " + adoszam.Substring(0, 8) + " adószám már rögzítve van, a Módosítás gombbal javítható.";
                        return;
                    }
                    mfolder = ujfolder;
                    minifile = mfolder + "/nav.ini";
                }
                Directory.CreateDirectory(mfolder);
                IniFile ini = new IniFile(minifile);
                ini.IniWriteValue("connection", "tax", adoszam);
                ini.IniWriteValue("connection", "grouptax", textCsopAdoszam.Text.Trim());
                ini.IniWriteValue("connection", "name", textNev.Text.Trim());
                ini.IniWriteValue("connection", "email", textEmail.Text.Trim());
                ini.IniWriteValue("connection", "semail", textSemail.Text.Trim());
                ini.IniWriteValue("connection", "megrendelo", textMegrendelo.Text.Trim());
                ini.IniWriteValue("connection", "user", textUser.Text.Trim());
                ini.IniWriteValue("connection", "password", StringCipher.Encrypt(textJelszo.Text, "CIPHER_KEY_PLACEHOLDER"));
                ini.IniWriteValue("connection", "signkey", StringCipher.Encrypt(textSignkey.Text.Trim(), "CIPHER_KEY_PLACEHOLDER"));
                ini.IniWriteValue("connection", "exchangekey", StringCipher.Encrypt(textExchangekey.Text.Trim(), "CIPHER_KEY_PLACEHOLDER"));
            }
            catch (Exception ex)
            {
                labelHiba.Text = "A mentés nem sikerült: " + ex.Message;
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btXmlBeallitas_Click(object sender, EventArgs e)
        {
            Beallitas2 b2 = new Beallitas2(textAdoszam.Text.Trim(), mfolder);
            b2.ShowDialog(this);
        }

        private void btMegse_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
