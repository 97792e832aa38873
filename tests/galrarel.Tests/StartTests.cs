/*
 * Runs the program end to end through stubs/start.sh under a private HOME, with one prepared
 * company folder and a demo registration, and checks startup and shutdown. The script's DISPLAY=
 * line supplies the X display and authority file that Xdotool needs to click the tray menu. Var
 * polls for conditions the program reaches in its own time. The shared dnreg.ini is saved first
 * and restored in finally, and the script's process group is killed if it is still running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace galrarel.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Runs xdotool against the program's X session: x[0] becomes DISPLAY and x[1] XAUTHORITY,
        /// in the order they were parsed from the script's DISPLAY= line. It waits for xdotool to
        /// finish.
        /// </summary>
        static void Xdotool(string args, string[] x)
        {
            var psi = new ProcessStartInfo("xdotool", args) { UseShellExecute = false };
            psi.EnvironmentVariables["DISPLAY"] = x[0];
            psi.EnvironmentVariables["XAUTHORITY"] = x[1];
            Process.Start(psi).WaitForExit();
        }

        /// <summary>
        /// Checks feltetel every 500 ms for at most mp*2 rounds, about mp seconds, and returns one
        /// last evaluation, so a condition met during the final sleep still counts; with mp = 90
        /// that is up to 180 sleeps.
        /// </summary>
        static bool Var(Func<bool> feltetel, int mp)
        {
            for (int i = 0; i < mp * 2 && !feltetel(); i++) Thread.Sleep(500);
            return feltetel();
        }

        // The README's start (stubs/start.sh) with one complete company folder and a running demo:
        // the company loads, START is logged; the tray's Kilépés saves monitor.xml and removes galrarel.run.
        [Fact]
        public void Start_BetoltiACeget_NaplozStartot_KilepeskorMent()
        {
            // The folder five levels above the test assembly's folder is taken as the repository
            // root, and stubs/start.sh is run from there.
            string repo = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(StartTests).Assembly.Location), "../../../../.."));
            string tmp = Path.Combine(Path.GetTempPath(), "galrarel_start_" + Guid.NewGuid().ToString("N"));
            string root = tmp + "/szamla/";
            string dnreg = "/usr/share/galrarel/dnreg.ini";
            // dnreg.ini lies outside the temporary folder, so its content is kept here and written
            // back in finally, or the file is deleted if it did not exist.
            string dnregMentes = File.Exists(dnreg) ? File.ReadAllText(dnreg) : null;
            Directory.CreateDirectory(root + "12345678");
            File.WriteAllLines(root + "12345678/nav.ini", new[] { "[connection]", "tax=12345678-2-41",
                "name=Példa Kereskedő Kft.", "email=teszt@company.example", "user=tesztuser",
                "password=" + StringCipher.Encrypt("Teszt.Jelszo-2024", "CIPHER_KEY_PLACEHOLDER"),
                "signkey=" + StringCipher.Encrypt("4f-1q4r-2b61v8t2h5r1GZWYSBJUDFW1", "CIPHER_KEY_PLACEHOLDER"),
                "exchangekey=" + StringCipher.Encrypt("TesztCsereKulcs1", "CIPHER_KEY_PLACEHOLDER") });
            if (File.Exists(dnreg)) File.Delete(dnreg);
            // The running demo is the test's own entry, as Regisztral's Demo button writes it.
            Directory.CreateDirectory(Path.GetDirectoryName(dnreg));
            new IniFile(dnreg).IniWriteValue("REGISTRY", "default", CipherUtility.Encrypt<System.Security.Cryptography.AesManaged>(
                "adoszam|12345678241|" + DateTime.Now.Date + "|Példa Kereskedő Kft.|teszt@company.example", "ENCRYPTION_PASSWORD", "salt"));

            // setsid starts the script in its own session, so its process id is also its group id;
            // the kill in finally signals the whole group with "-pid".
            var psi = new ProcessStartInfo("setsid", "bash stubs/start.sh " + root + " 18089")
            { WorkingDirectory = repo, UseShellExecute = false, RedirectStandardOutput = true };
            // With HOME pointing at tmp and XDG_CONFIG_HOME removed, the program's config lands
            // under tmp/.config, which is where the ini checked below is read.
            psi.EnvironmentVariables["HOME"] = tmp;
            psi.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
            var start = Process.Start(psi);
            try
            {
                string sor = "";
                while (sor != null && !sor.StartsWith("DISPLAY=")) sor = start.StandardOutput.ReadLine();
                Assert.NotNull(sor);
                // Each space-separated token keeps what follows its first '='. A line such as
                // DISPLAY=:5 XAUTHORITY=/tmp/xa gives [":5", "/tmp/xa"].
                string[] x = sor.Split(' ').Select(t => t.Substring(t.IndexOf('=') + 1)).ToArray();
                // The rest of the output is read in the background so the script cannot block on a
                // full pipe.
                start.StandardOutput.ReadToEndAsync();
                string naplo = root + "galrarel_" + DateTime.Now.ToString("yyyyMM") + ".txt";
                string ini = tmp + "/.config/galrarel/ini/galrarel.ini";

                // aszrec=1 in the program's ini under the private HOME is taken as the sign that
                // the company was loaded; startup gets up to 90 s.
                Assert.True(Var(() => File.Exists(ini) && File.ReadAllText(ini).Contains("aszrec=1"), 90), "company not loaded");
                Assert.Contains("START", File.ReadAllText(naplo));
                Assert.True(File.Exists(root + "galrarel.run"));

                // The timer saves monitor.xml too: what is there after Kilépés is the closing's save.
                File.Delete(root + "monitor.xml");
                // The tray icon is the first one in trayer (top left); its menu: Megnyitás, Kilépés.
                Xdotool("mousemove 12 12 click 3 sleep 1 mousemove 40 45 click 1", x);
                // The tray click must make the program exit within 60 s; the two file checks after
                // it then show what its shutdown did.
                Assert.True(start.WaitForExit(60000), "program did not exit");
                Assert.True(File.Exists(root + "monitor.xml"));
                Assert.False(File.Exists(root + "galrarel.run"));
            }
            finally
            {
                if (!start.HasExited) Process.Start("kill", "-- -" + start.Id).WaitForExit();
                if (dnregMentes != null) File.WriteAllText(dnreg, dnregMentes); else File.Delete(dnreg);
                Directory.Delete(tmp, true);
            }
        }
    }
}
