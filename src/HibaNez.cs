using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace galrarel
{
    /// <summary>
    /// Shows a file's text read-only: an error file of NAV's messages (written in code page
    /// 852), an invoice XML (UTF-8) or a list of faulty files. pcim is the window caption,
    /// pfejlec the line above the text and pmegj, when not empty, is added to that line.
    /// </summary>
    public partial class HibaNez : Form
    {
        string mfile;

        public HibaNez(string pfile, string pcim, string pfejlec, string pmegj)
        {
            mfile = pfile;
            InitializeComponent();
            Text = pcim;
            labelFejlec.Text = pfejlec + (pmegj != "" ? " " + pmegj : "");
        }

        private void HibaNez_Load(object sender, EventArgs e)
        {
            try
            {
                textTartalom.Text = beolvas(mfile).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            }
            catch (Exception ex)
            {
                textTartalom.Text = "A fájl nem olvasható: " + mfile + Environment.NewLine + ex.Message;
            }
            textTartalom.SelectionStart = 0;
            textTartalom.SelectionLength = 0;
        }

        /// <summary>
        /// XML files are UTF-8. Other files are taken as UTF-8 when their bytes are valid UTF-8
        /// (e.g. the tmp/hiba.txt list), otherwise as code page 852 (the error files).
        /// </summary>
        private static string beolvas(string pfile)
        {
            byte[] b = File.ReadAllBytes(pfile);
            if (Path.GetExtension(pfile).ToLower() == ".xml")
            {
                return new StreamReader(new MemoryStream(b), Encoding.UTF8, true).ReadToEnd();
            }
            try
            {
                return new StreamReader(new MemoryStream(b), new UTF8Encoding(false, true), true).ReadToEnd();
            }
            catch (DecoderFallbackException)
            {
                return Encoding.GetEncoding(852).GetString(b);
            }
        }

        private void btBezar_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
