/*
 * Tests Form1's tax-number checks against the NAV service that NavStubFixture provides. The
 * fixture supplies the company credentials, the API address and a sample taxpayer record whose
 * fields are read by index. Each test points the static Form1.mszamlaxml_path at its own temporary
 * root, so request and answer files land there, and the root is deleted in finally. The first test
 * works through file requests in one timer step. The second drives the QTaxPayer window's controls
 * the way a user would.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace galrarel.Tests
{
    /// <summary>Tax number checks against the NAV stand-in: the ell/dvnava requests and QTaxPayer.</summary>
    public class TaxNumberTests : Form1Statikusok, IClassFixture<NavStubFixture>
    {
        /// <summary>
        /// One fixture instance is shared by both tests of this class, so its credentials and
        /// taxpayer data are the same in each.
        /// </summary>
        readonly NavStubFixture nav;
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test gets a fresh unique root;
        /// the trailing slash is needed because paths below are joined by plain string
        /// concatenation.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "taxnumbertests_" + Guid.NewGuid().ToString("N")) + "/";

        public TaxNumberTests(NavStubFixture f)
        {
            nav = f;
            Directory.CreateDirectory(root + "ell");
            // The field is static, so every Form1 created afterwards reads and writes under this
            // root.
            Form1.mszamlaxml_path = root;
        }

        // An interactive-mode timer step (TELJES, licence in force) whose upload pass and update
        // check are not due, so only the ell/dvnava requests are worked through. A request whose
        // name holds fewer than 8 digits is answered too, and the timer is on again after the step.
        [Fact]
        public void dvnava_request_is_answered_for_valid_invalid_short_and_unreachable()
        {
            Form1 f = new Form1("A");
            Form1Tests.S(f, "RFoUzemmod", "TELJES");
            System.Timers.Timer timer = new System.Timers.Timer();
            // The local timer becomes Form1's aTimer, so the later assertion on Enabled sees the
            // state the step leaves it in.
            Form1Tests.S(null, "aTimer", timer);
            Form1Tests.S(f, "ujabbErtesito", DateTime.Now);
            Form1Tests.S(f, "DLastStatusLeker", DateTime.Now);
            Form1Tests.S(f, "miConFreq", int.MaxValue);
            f.engedelyezve = f.licensz = true;
            // The company carries the fixture's login, keys and API address, so the step's queries
            // reach the NAV service.
            Company c = new Company { adoszam = nav.Tax, user = nav.Login, password = nav.Password, signkey = nav.SignKey, interfesz = nav.Api, RID = "AE" };
            f.RCegek.Add(c);
            Action lepes = () => Form1Tests.M(f, "OnTimedEvent", null, EventArgs.Empty);
            try
            {
                // Three requests: the sample taxpayer's number, an unknown eight-digit number and
                // a two-digit number.
                File.WriteAllText(root + "ell/dvnava_" + nav.Taxpayer[1] + ".txt", "");
                File.WriteAllText(root + "ell/dvnava_99999999.txt", "");
                File.WriteAllText(root + "ell/dvnava_12.txt", "");
                lepes();
                Assert.True(timer.Enabled);
                Assert.Equal(0, Form1.pstatusz);
                // Every .txt request is replaced by a .tx answer with the same base name, and no
                // request file is left behind.
                Assert.Equal(new[] { "dvnava_" + nav.Taxpayer[1] + ".tx", "dvnava_12.tx", "dvnava_99999999.tx" }, Directory.GetFiles(root + "ell").Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
                // The short number still gets an answer, as a single error line, rather than being
                // skipped.
                Assert.StartsWith("12; Az adószám nem ellenőrizhető (Hibakód:", File.ReadAllLines(root + "ell/dvnava_12.tx").Single());
                string[] ervenyes = File.ReadAllLines(root + "ell/dvnava_" + nav.Taxpayer[1] + ".tx");
                // The first line gives the number, the name and then address fields 6 and 7 of the
                // sample record.
                Assert.StartsWith(nav.Taxpayer[1] + "; " + nav.Taxpayer[2] + ";" + nav.Taxpayer[6] + " " + nav.Taxpayer[7], ervenyes[0]);
                Assert.Contains("Rövid név: " + nav.Taxpayer[3], ervenyes);
                Assert.Equal(new[] { "99999999; NEM ÉRVÉNYES" }, File.ReadAllLines(root + "ell/dvnava_99999999.tx"));

                // Nothing listens on loopback port 1, so the repeated request for the unknown
                // number fails and gets the error line instead of NEM ÉRVÉNYES.
                c.interfesz = "http://127.0.0.1:1";
                File.WriteAllText(root + "ell/dvnava_99999999.txt", "");
                lepes();
                Assert.StartsWith("99999999; Az adószám nem ellenőrizhető (Hibakód:", File.ReadAllLines(root + "ell/dvnava_99999999.tx").Single());
            }
            finally
            {
                f.fsRun?.Close();
                Directory.Delete(root, true);
            }
        }

        // miQtp's handler opens QTaxPayer over the invoice root's companies; its query shows the
        // registry's data for a valid number and NEM ÉRVÉNYES for an unknown one.
        [Fact]
        public void QTaxPayer_from_its_menu_handler_checks_a_valid_and_an_invalid_number()
        {
            // The handler finds companies as folders under the invoice root, named by tax number,
            // each holding a nav.ini.
            Directory.CreateDirectory(root + nav.Tax);
            // The password and signing key are stored encrypted with StringCipher, and the tax
            // number is written in its long dashed form.
            File.WriteAllLines(root + nav.Tax + "/nav.ini", new[] { "[connection]", "tax=" + nav.Tax + "-2-41", "name=Példa Kft.", "user=" + nav.Login,
                "password=" + StringCipher.Encrypt(nav.Password, "CIPHER_KEY_PLACEHOLDER"), "signkey=" + StringCipher.Encrypt(nav.SignKey, "CIPHER_KEY_PLACEHOLDER") });
            Form1 f = new Form1("A");
            f.RFoInterfesz = nav.Api;
            Form1.mRIDPrefix = "RID";
            Form1Tests.M(f, "adószámEllenőrzésToolStripMenuItem_Click", null, EventArgs.Empty);
            // The handler must leave exactly one QTaxPayer open, or Single throws.
            QTaxPayer q = Application.OpenForms.OfType<QTaxPayer>().Single();
            Func<string, string> leker = szam =>
            {
                q.Controls.Find("textAdoszam", true)[0].Text = szam;
                ((Button)q.Controls.Find("btLeker", true)[0]).PerformClick();
                Control e = q.Controls.Find("textEredmeny", true)[0];
                // Polls at most 100 times, 100 ms apart (about 10 s), while the result box still
                // shows the in-progress text; DoEvents pumps messages so the query's result can
                // reach the form.
                for (int i = 0; i < 100 && e.Text.StartsWith("Lekérdezés folyamatban"); i++) { Application.DoEvents(); Thread.Sleep(100); }
                return e.Text;
            };
            try
            {
                Assert.Equal(nav.Tax + " Példa Kft.", q.Controls.Find("cbCeg", true)[0].Text);
                // A long dashed number is entered to show that the query accepts that form; the
                // result is split on Environment.NewLine.
                string[] sorok = leker(nav.Taxpayer[1] + "-2-02").Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                Assert.Equal(new[] { nav.Taxpayer[1] + " - ÉRVÉNYES", "Név: " + nav.Taxpayer[2] }, sorok.Take(2));
                Assert.StartsWith("Cím: " + nav.Taxpayer[6] + " " + nav.Taxpayer[7], sorok[2]);
                Assert.Equal("99999999 - NEM ÉRVÉNYES", leker("99999999"));
            }
            finally
            {
                q.Close();
                Directory.Delete(root, true);
            }
        }
    }
}
