/*
 * Drives the company-settings form Fadoszam and the viewer HibaNez as a user would. Each test
 * points the static Form1.mszamlaxml_path at a fresh temp folder, fills text boxes found by
 * control name, clicks the save button and then checks the files on disk. The first test checks
 * three things: saving is refused while the e-mail and exchange-key boxes are empty, the saved
 * password is stored encrypted, and reopening by folder shows the decrypted values with a
 * read-only tax number. The other tests cover the "Egyedi" variant, which writes nav.in, and
 * HibaNez's decoding of .txt files as code page 852 and .xml files as UTF-8.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace galrarel.Tests
{
    public class FormsTests
    {
        /// <summary>
        /// Searches the whole control tree and takes the first match, so a misspelt name fails with
        /// IndexOutOfRangeException rather than returning null.
        /// </summary>
        private static Control C(Form f, string nev)
        {
            return f.Controls.Find(nev, true)[0];
        }

        /// <summary>
        /// A random folder name keeps tests from sharing files; the trailing "/" is there because
        /// callers append subfolder names directly.
        /// </summary>
        private static string UjGyoker()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "/";
            Directory.CreateDirectory(root);
            return root;
        }

        [Fact]
        public void Fadoszam_saves_a_new_company_only_when_complete_and_reads_it_back()
        {
            string root = UjGyoker();
            // The field is static, so it must be set before the form is built; the form creates
            // its company folder under it.
            Form1.mszamlaxml_path = root;
            Fadoszam f = new Fadoszam("12345678-2-42", "Teszt Kft.", "");
            f.Show();
            C(f, "textUser").Text = "tuser";
            C(f, "textJelszo").Text = "Jelszó 1";
            C(f, "textSignkey").Text = "sk-1";
            ((Button)C(f, "btMentes")).PerformClick();
            // Nothing is written on a refused save: the company folder, named by the eight-digit
            // part of the tax number, must not exist yet.
            Assert.False(Directory.Exists(root + "12345678"));
            Assert.Contains("e-mail cím, cserekulcs", C(f, "labelHiba").Text);

            C(f, "textEmail").Text = "a@x.example";
            C(f, "textExchangekey").Text = "ek-1";
            ((Button)C(f, "btMentes")).PerformClick();
            // A complete save closes the form, so IsDisposed is the sign that saving went through.
            Assert.True(f.IsDisposed);
            IniFile ini = new IniFile(root + "12345678/nav.ini");
            Assert.Equal("12345678-2-42", ini.IniReadValue("connection", "tax"));
            Assert.Equal("Teszt Kft.", ini.IniReadValue("connection", "name"));
            // The raw value differs from the typed password, and decrypting it with StringCipher
            // and the same key gives the password back.
            Assert.NotEqual("Jelszó 1", ini.IniReadValue("connection", "password"));
            Assert.Equal("Jelszó 1", StringCipher.Decrypt(ini.IniReadValue("connection", "password"), "CIPHER_KEY_PLACEHOLDER"));

            // Opened for its folder (as Form1 does, without a trailing '/'), the company shows
            // its decrypted data and its tax number cannot be changed.
            Fadoszam g = new Fadoszam(root + "12345678");
            g.Show();
            // The exchange key is read back from nav.ini and shown in its box, so it is decrypted
            // on load.
            Assert.Equal("ek-1", C(g, "textExchangekey").Text);
            Assert.True(((TextBox)C(g, "textAdoszam")).ReadOnly);
            g.Close();
        }

        [Fact]
        public void Fadoszam_Egyedi_writes_nav_in_beside_the_companies()
        {
            string root = UjGyoker();
            Form1.mszamlaxml_path = root;
            // With "Egyedi" the settings go to root + "Egyedi/nav.in" instead of a folder named by
            // the tax number, as the two asserts below show.
            Fadoszam f = new Fadoszam("Egyedi");
            f.Show();
            foreach (string[] m in new[] { new[] { "textAdoszam", "87654321" }, new[] { "textEmail", "e@x.example" }, new[] { "textUser", "u" },
                new[] { "textJelszo", "p" }, new[] { "textSignkey", "s" }, new[] { "textExchangekey", "k" } })
                C(f, m[0]).Text = m[1];
            ((Button)C(f, "btMentes")).PerformClick();
            Assert.Equal("87654321", new IniFile(root + "Egyedi/nav.in").IniReadValue("connection", "tax"));
            Assert.False(Directory.Exists(root + "87654321"));
        }

        [Fact]
        public void HibaNez_reads_error_files_as_852_and_xml_as_utf8()
        {
            string root = UjGyoker();
            // The text is written in code page 852, so decoding it any other way would garble the
            // accented letters.
            File.WriteAllBytes(root + "qis1_1_20240305.txt", Encoding.GetEncoding(852).GetBytes("Hibás adószám: ő"));
            // UTF-8 without a byte-order mark, so the viewer cannot rely on a BOM to pick the
            // encoding.
            File.WriteAllText(root + "sz.xml", "<a>árvíztűrő</a>", new UTF8Encoding(false));
            HibaNez h = new HibaNez(root + "qis1_1_20240305.txt", "NAV által jelzett hiba", "Számlaszám: 1", "");
            h.Show();
            Assert.Equal("Hibás adószám: ő", C(h, "textTartalom").Text);
            // The second constructor argument becomes the window title.
            Assert.Equal("NAV által jelzett hiba", h.Text);
            h.Close();
            HibaNez x = new HibaNez(root + "sz.xml", "Számla XML formátumban", "Számlaszám: 1", "");
            x.Show();
            Assert.Equal("<a>árvíztűrő</a>", C(x, "textTartalom").Text);
            x.Close();
        }
    }
}
