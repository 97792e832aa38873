/*
 * Small fixed-size progress window: the caller passes the total count, shows it, and calls Lep
 * once per processed item.
 */
using System;
using System.Windows.Forms;

namespace galrarel
{
    public partial class FFolyamatJelzo : Form
    {
        public int Mmax;
        public FFolyamatJelzo(int pmax)
        {
            Mmax = pmax;
            InitializeComponent();
            progressBar1.Maximum = Mmax;
            progressBar1.Step = 1;
            // Value 1 must lie within 0..Maximum, so pmax must be at least 1.
            progressBar1.Value = 1;      
        }

        private void FFolyamatJelzo_Shown(object sender, EventArgs e)
        {
            progressBar1.Value = 1;
        }
        public void Lep()
        {
            progressBar1.PerformStep();
        }
    }
}
