/*
 * Turns a string into one base64 text and back with AES, the key stretched from the pass phrase by
 * PBKDF2 over a fresh random salt. Encrypt writes salt, IV and cipher text in that order, and
 * Decrypt cuts the text at the same offsets. Both methods must therefore keep the same salt size,
 * iteration count and key size, or texts written earlier no longer open.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace galrarel
{
    /// <summary>
    /// Encrypts the secrets of nav.ini: AES with a key derived from the pass phrase (PBKDF2),
    /// a random salt and IV in front of the cipher text, all in one base64 line.
    /// </summary>
    public static class StringCipher
    {
        /// <summary>
        /// 32 key bytes select AES-256.
        /// </summary>
        private const int Kulcsmeret = 32;
        private const int Soszam = 16;
        private const int Iteraciok = 1000;

        public static string Encrypt(string plainText, string passPhrase)
        {
            byte[] so = new byte[Soszam];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(so);
            using (Rfc2898DeriveBytes kulcs = new Rfc2898DeriveBytes(passPhrase, so, Iteraciok))
            using (Aes aes = Aes.Create())
            {
                aes.Key = kulcs.GetBytes(Kulcsmeret);
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    // For a 5-byte secret, the default CBC mode with PKCS7 padding gives one
                    // 16-byte block, so the output is 16 + 16 + 16 = 48 bytes, which is 64 base64
                    // characters.
                    ms.Write(so, 0, so.Length);
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    // The CryptoStream must be disposed before ms.ToArray, because the final
                    // padded block is written only on disposal.
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] adat = Encoding.UTF8.GetBytes(plainText);
                        cs.Write(adat, 0, adat.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        public static string Decrypt(string cipherText, string passPhrase)
        {
            byte[] teljes = Convert.FromBase64String(cipherText);
            byte[] so = new byte[Soszam];
            // The AES IV always has the 16-byte block size. A text shorter than 32 bytes throws in
            // Array.Copy, and a wrong pass phrase most often throws from TransformFinalBlock on
            // the padding. These exceptions reach the caller.
            byte[] iv = new byte[16];
            Array.Copy(teljes, 0, so, 0, Soszam);
            Array.Copy(teljes, Soszam, iv, 0, iv.Length);
            using (Rfc2898DeriveBytes kulcs = new Rfc2898DeriveBytes(passPhrase, so, Iteraciok))
            using (Aes aes = Aes.Create())
            {
                aes.Key = kulcs.GetBytes(Kulcsmeret);
                aes.IV = iv;
                int eleje = Soszam + iv.Length;
                using (ICryptoTransform dec = aes.CreateDecryptor())
                {
                    byte[] nyilt = dec.TransformFinalBlock(teljes, eleje, teljes.Length - eleje);
                    return Encoding.UTF8.GetString(nyilt);
                }
            }
        }
    }
}
