/*
 * Tests IniFile and the two ciphers on their own, with no forms involved. The assembly attribute
 * turns off parallel runs for every test class here, because the tests share static state such as
 * Form1.mszamlaxml_path, Form1.stop_CQID and the open-forms list.
 */
using System.IO;
using System.Security.Cryptography;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace galrarel.Tests
{
    public class IniCipherTests
    {
        [Fact]
        public void IniFile_keeps_semicolons_and_answers_empty_for_what_is_missing()
        {
            // The folder does not exist yet, so the first read happens on a missing file.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "nav.ini");
            IniFile ini = new IniFile(path);
            Assert.Equal("", ini.IniReadValue("connection", "semail"));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            ini.IniWriteValue("connection", "semail", "a@x.example;b@x.example");
            ini.IniWriteValue("connection", "tax", "12345678");
            ini.IniWriteValue("param", "autklxml", "1");
            // Writing with a different letter case replaces the same entry, and reading with a
            // third case finds it, so sections and keys match case-insensitively. The value ";"
            // comes back whole, so semicolons inside values are not cut off as comments.
            ini.IniWriteValue("Connection", "SEMAIL", ";");
            Assert.Equal(";", ini.IniReadValue("CONNECTION", "semail"));
            Assert.Equal("12345678", ini.IniReadValue("connection", "tax"));
            Assert.Equal("1", ini.IniReadValue("param", "autklxml"));
            // A key that exists only in another section reads as empty.
            Assert.Equal("", ini.IniReadValue("param", "tax"));
            Assert.True(ini.KeyExists("connection", "semail"));
            Assert.False(ini.KeyExists("connection", "name"));
        }

        [Fact]
        public void CipherUtility_is_deterministic_and_reads_back()
        {
            // The same text, password and salt give the same output twice, so the result depends
            // only on these three inputs.
            string a = CipherUtility.Encrypt<AesManaged>("adoszam|12345678|43000|Ceg|a@x.example", "ENCRYPTION_PASSWORD", "salt");
            Assert.Equal(a, CipherUtility.Encrypt<AesManaged>("adoszam|12345678|43000|Ceg|a@x.example", "ENCRYPTION_PASSWORD", "salt"));
            Assert.Equal("adoszam|12345678|43000|Ceg|a@x.example", CipherUtility.Decrypt<AesManaged>(a, "ENCRYPTION_PASSWORD", "salt"));
            string s = StringCipher.Encrypt("jelszó", "CIPHER_KEY_PLACEHOLDER");
            // The StringCipher output holds no newline, so it fits on a single ini line.
            Assert.DoesNotContain("\n", s);
            Assert.Equal("jelszó", StringCipher.Decrypt(s, "CIPHER_KEY_PLACEHOLDER"));
        }
    }
}
