/*
 * Encrypts and decrypts strings as base64 with any SymmetricAlgorithm type that has a
 * parameterless constructor. Both directions get key and IV from kulcs, so decryption works only
 * with the same algorithm type, password and salt.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace galrarel
{
    /// <summary>
    /// Deterministic symmetric encryption: key and IV are derived from the password and the salt,
    /// so the same text always gives the same base64 string (Regisztral compares codes that way).
    /// </summary>
    public static class CipherUtility
    {
        public static string Encrypt<T>(string value, string password, string salt)
            where T : SymmetricAlgorithm, new()
        {
            using (T algoritmus = new T())
            using (ICryptoTransform transform = algoritmus.CreateEncryptor(kulcs(algoritmus, password, salt, out byte[] iv), iv))
            using (MemoryStream ms = new MemoryStream())
            {
                // The CryptoStream must be disposed before ms.ToArray, so that the final padded
                // block reaches ms.
                using (CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
                {
                    byte[] adat = Encoding.UTF8.GetBytes(value);
                    cs.Write(adat, 0, adat.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static string Decrypt<T>(string text, string password, string salt)
            where T : SymmetricAlgorithm, new()
        {
            using (T algoritmus = new T())
            using (ICryptoTransform transform = algoritmus.CreateDecryptor(kulcs(algoritmus, password, salt, out byte[] iv), iv))
            {
                byte[] adat = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(transform.TransformFinalBlock(adat, 0, adat.Length));
            }
        }

        private static byte[] kulcs(SymmetricAlgorithm algoritmus, string password, string salt, out byte[] iv)
        {
            // The salt is encoded as UTF-16 while the text is UTF-8. Changing either encoding
            // changes every derived key.
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(password, Encoding.Unicode.GetBytes(salt)))
            {
                // KeySize and BlockSize are in bits, and >> 3 gives bytes: a 256-bit key and
                // 128-bit block give 32 key bytes, then 16 IV bytes.
                byte[] key = derive.GetBytes(algoritmus.KeySize >> 3);
                // The IV comes from the same derived stream after the key, so swapping these calls
                // breaks existing ciphertexts.
                iv = derive.GetBytes(algoritmus.BlockSize >> 3);
                return key;
            }
        }
    }
}
