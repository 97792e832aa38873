/*
 * Dialog for two automatic-start flags stored as "1" or "0" under the param section of nav.ini in
 * the given directory. Load reads both flags into their checkboxes. OK writes both flags and
 * closes, and Mégsem closes without writing.
 */
using System;
using System.Windows.Forms;

namespace galrarel
{
    public partial class Beallitas2 : Form
    {

        string mpath;
        string adoszam;

        public Beallitas2(string padoszam, string ppath)
        {
            mpath = ppath;
            adoszam = padoszam;
            InitializeComponent();
        }

        private void Beallitas2_Load(object sender, EventArgs e)
        {
            IniFile fn1 = new IniFile(mpath + "/nav.ini");
            string s = fn1.IniReadValue("param", "autklxml");
            cbKimeno.Checked = false;
            // Only an exact "1" checks the box; a missing or other value leaves it unchecked.
            if (s == "1") cbKimeno.Checked = true;
            s = fn1.IniReadValue("param", "autblxml");
            cbBejovo.Checked = false;
            if (s == "1") cbBejovo.Checked = true;

        }

        private void btOk_Click(object sender, EventArgs e)
        {
            IniFile fn1 = new IniFile(mpath + "/nav.ini");
            if (cbKimeno.Checked)
                fn1.IniWriteValue("param", "autklxml", "1");
            else
                fn1.IniWriteValue("param", "autklxml", "0");
            if (cbBejovo.Checked)
                fn1.IniWriteValue("param", "autblxml", "1");
            else
                fn1.IniWriteValue("param", "autblxml", "0");
            Close();
        }

        private void btMegse_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
