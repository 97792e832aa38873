using System;
using System.IO;
using System.Windows.Forms;

namespace galrarel
{
    /// <summary>
    /// Waits until a folder exists (e.g. a network drive comes up), at most pmasodperc seconds,
    /// then closes. The caller checks the folder again afterwards.
    /// </summary>
    public partial class FWait : Form
    {
        string mfolder;
        DateTime meddig;

        public FWait(string pfolder, int pmasodperc)
        {
            mfolder = pfolder;
            meddig = DateTime.Now.AddSeconds(pmasodperc);
            InitializeComponent();
            labelMappa.Text = "Várakozás a mappára: " + mfolder;
        }

        private void FWait_Shown(object sender, EventArgs e)
        {
            ellenoriz();
            timer1.Start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            ellenoriz();
        }

        private void ellenoriz()
        {
            int hatra = (int)Math.Ceiling((meddig - DateTime.Now).TotalSeconds);
            if (Directory.Exists(mfolder) || hatra <= 0)
            {
                timer1.Stop();
                Close();
                return;
            }
            labelIdo.Text = "Még legfeljebb " + hatra + " másodperc";
        }
    }
}
