using System;
using System.Security.Cryptography;
using System.Text;

namespace GemstoneExplorer.Classes
{
    public static class Encryption
    {
        /// <summary>AES with key and IV derived from the key text: the same text and key always give the same cipher text (Base64).</summary>
        public static string Encrypt(string plainText, string key)
        {
            using (var aes = Aes.Create())
            {
                // The SHA-256 hash of the key text is the 32-byte AES key and its MD5 hash the
                // 16-byte IV, so key text of any length works.
                var hash = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                aes.Key = hash;
                aes.IV = MD5.HashData(hash);
                var plain = Encoding.UTF8.GetBytes(plainText);
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            }
        }
    }
}
