using System;
using System.Windows.Forms;

namespace galrarel
{
    static class Program
    {
        /// <summary>
        /// The main entry point. "E <tax number>" and "F <file>" run Form1's command-line
        /// constructor, which ends the process itself. Any other start ("", "A" automatic,
        /// "U" uninstall notice) runs the tray program.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            string mode = args.Length > 0 ? args[0] : "";
            if ((mode == "E" || mode == "F") && args.Length > 1)
            {
                new Form1(mode, args[1]);
                return;
            }
            Application.Run(new Form1(mode));
        }
    }
}
