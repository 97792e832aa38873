/*
 * Runs Form1's contact with the vendor FTP server against a local Python FTP server. Futtat builds
 * an isolated setup: served files, a free port, a config directory and a fresh Form1. It then runs
 * the test body and afterwards restores XDG_CONFIG_HOME, kills the server and deletes the
 * temporary tree. Var polls a condition, because downloads and menu changes show up after a delay.
 * The tests call check_ftp and vaneujabbverzio by reflection and judge them by the files and UI
 * state they leave; UpdateTests uses the same two helpers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace galrarel.Tests
{
    public class VendorTests
    {
        /// <summary>
        /// Includes non-public instance members, so tests can reach Form1's private fields and
        /// methods.
        /// </summary>
        const BindingFlags B = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        internal static bool Var(Func<bool> feltetel, int mp)
        {
            // Tries up to mp*10 times, 100 ms apart; mp = 3 gives at most 30 checks, about 3 s.
            for (int i = 0; i < mp * 10 && !feltetel(); i++) Thread.Sleep(100);
            // The condition is checked once more after the loop and that result is returned, so a
            // condition that turns true just at the limit still counts.
            return feltetel();
        }

        // The vendor FTP stand-in (stubs/vendor/ftp.py) serving <tmp>/ftp, and an automatic-mode
        // Form1 whose galrarel.ini (XDG_CONFIG_HOME) points ftpszerver at it and holds the upload
        // account's password (uzenftpjelszo, the stand-in's); mpath is <tmp>/prog.
        internal static void Futtat(Action<string, Form1> teszt, params string[] ftpFajlok)
        {
            // Five levels up from the test assembly's folder is the repository root, the working
            // directory from which the server script's relative path resolves.
            string repo = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(VendorTests).Assembly.Location), "../../../../.."));
            string tmp = Path.Combine(Path.GetTempPath(), "galrarel_vendor_" + Guid.NewGuid().ToString("N"));
            // Each name may hold a subfolder (uzen/, regker/), which is created first; every file
            // gets the same text, which the message test later expects.
            foreach (string f in ftpFajlok)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(tmp + "/ftp/" + f));
                File.WriteAllText(tmp + "/ftp/" + f, "Új verzió érkezik.");
            }
            // Binding to port 0 lets the OS pick a free port, which is read and released so the
            // FTP server can take it.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            var ftp = Process.Start(new ProcessStartInfo("/usr/bin/python3", "stubs/vendor/ftp.py " + tmp + "/ftp " + port)
            { WorkingDirectory = repo, UseShellExecute = false, RedirectStandardError = true });
            // The previous value is saved so that finally can put it back for later tests.
            string xdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            try
            {
                // Waits up to 10 s for a TCP connection to succeed, so the body never runs before
                // the server is listening.
                Assert.True(Var(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch { return false; } }, 10));
                // Set before Form1 is built, so its galrarel.ini is read from tmp/cfg.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", tmp + "/cfg");
                Directory.CreateDirectory(tmp + "/cfg/galrarel/ini");
                File.WriteAllLines(tmp + "/cfg/galrarel/ini/galrarel.ini", new[] { "[param]", "ftpszerver=ftp://127.0.0.1:" + port, "uzenftpjelszo=FTP_PASSWORD_PLACEHOLDER" });
                Directory.CreateDirectory(tmp + "/prog/tmp");
                Form1 f = new Form1("A");
                // mpath is set after construction, so downloads and messages go under tmp/prog.
                typeof(Form1).GetField("mpath", B).SetValue(f, tmp + "/prog");
                Form1.mszamlaxml_path = tmp + "/prog/";
                teszt(tmp, f);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", xdg);
                if (!ftp.HasExited) ftp.Kill();
                Directory.Delete(tmp, true);
            }
        }

        // check_ftp takes the regker/ listing and fetches the message; an OK while the server is
        // gone closes it unread, the next check shows it again, and its OK leaves the .OLV receipt
        // on the server and renames the local copy, so it is not shown again.
        [Fact]
        public void Uzenet_egyszer_jelenik_meg_es_OLV_nyugta_kerul_a_szerverre()
        {
            // The machine name is part of the regker entry and of the .OLV receipt name.
            string gep = Environment.MachineName;
            Futtat((tmp, f) =>
            {
                typeof(Form1).GetMethod("check_ftp", B).Invoke(f, null);
                Assert.Equal(new[] { gep + "_12345678_30_KI" }, f.Ftp_Regisztralt_Adoszamok);
                MessageForm m = Application.OpenForms.OfType<MessageForm>().Single();
                Assert.Equal("Új verzió érkezik.", m.szoveg1);
                string ini = tmp + "/cfg/galrarel/ini/galrarel.ini";
                string[] beall = File.ReadAllLines(ini);
                // Points ftpszerver at unreachable port 1 for the first OK; the original lines are
                // kept in beall for restoring.
                File.WriteAllLines(ini, beall.Select(s => s.StartsWith("ftpszerver=") ? "ftpszerver=ftp://127.0.0.1:1" : s));
                typeof(MessageForm).GetMethod("button1_Click", B).Invoke(m, new object[] { null, EventArgs.Empty });
                Assert.Empty(Application.OpenForms.OfType<MessageForm>());
                // The unread message stays as a local .TXT, which is why the next check shows it
                // again.
                Assert.Equal(new[] { tmp + "/prog/uzen/hir1.TXT" }, Directory.GetFiles(tmp + "/prog/uzen"));
                File.WriteAllLines(ini, beall);
                typeof(Form1).GetMethod("check_ftp", B).Invoke(f, null);
                m = Application.OpenForms.OfType<MessageForm>().Single();
                typeof(MessageForm).GetMethod("button1_Click", B).Invoke(m, new object[] { null, EventArgs.Empty });
                Assert.True(File.Exists(tmp + "/ftp/uzen/hir1_" + gep + ".OLV"));
                Assert.Equal(new[] { tmp + "/prog/uzen/hir1.OLV" }, Directory.GetFiles(tmp + "/prog/uzen"));

                // With the local copy renamed to .OLV, a third check opens no message.
                typeof(Form1).GetMethod("check_ftp", B).Invoke(f, null);
                Assert.Empty(Application.OpenForms.OfType<MessageForm>());
            }, "uzen/hir1.TXT", "regker/" + gep + "_12345678_30_KI");
        }

        // Of the setups on the FTP the one numbered above the running version (3.0 -> 30) is
        // fetched, renamed from _setup_0.exe when complete, and the menu item appears.
        [Fact]
        public void Nagyobb_szamu_setup_toltodik_le_es_megjelenik_a_frissites()
        {
            Futtat((tmp, f) =>
            {
                typeof(Form1).GetField("RFoVerzio", B).SetValue(f, "3.0");
                typeof(Form1).GetMethod("vaneujabbverzio", B).Invoke(f, null);
                // Waits up to 10 s for the download, which finishes after vaneujabbverzio returns.
                Assert.True(Var(() => File.Exists(tmp + "/prog/tmp/galrarel31_setup.exe"), 10));
                var menu = (ToolStripMenuItem)typeof(Form1).GetField("galraRelFrissítéseToolStripMenuItem", B).GetValue(f);
                Assert.True(Var(() => menu.Available, 5));
                // Only version 31 is fetched; 30 equals the running version and is left on the
                // server.
                Assert.Equal(new[] { "galrarel31_setup.exe" }, Directory.GetFiles(tmp + "/prog/tmp").Select(Path.GetFileName));
            }, "galrarel30_setup.exe", "galrarel31_setup.exe");
        }
    }
}
