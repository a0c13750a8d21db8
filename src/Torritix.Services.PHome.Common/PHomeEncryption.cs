using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Torritix.Services.PHome.Common
{
    /// <summary>
    /// Encrypts and decrypts text with AES under a key derived from the given key text.
    /// </summary>
    public class PHomeEncryption
    {
        private readonly byte[] m_Key;

        private PHomeEncryption(string key)
        {
            m_Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
        }

        /// <summary>
        /// Gets the encryption for the key text.
        /// </summary>
        /// <param name="key">The key text</param>
        /// <returns>The encryption</returns>
        public static PHomeEncryption getInstance(string key)
        {
            return new PHomeEncryption(key);
        }

        /// <summary>
        /// Encrypts the text.
        /// </summary>
        /// <param name="plainText">The plain text</param>
        /// <returns>The initialization vector and the cipher text, in Base64</returns>
        public string GetEncryptedString(string plainText)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = m_Key;
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        /// <summary>
        /// Decrypts the text.
        /// </summary>
        /// <param name="encryptedText">The text given by <see cref="GetEncryptedString"/></param>
        /// <returns>The plain text</returns>
        public string GetDecryptedString(string encryptedText)
        {
            byte[] data = Convert.FromBase64String(encryptedText);
            using (Aes aes = Aes.Create())
            {
                aes.Key = m_Key;
                int ivLength = aes.BlockSize / 8;
                return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(ivLength), data.AsSpan(0, ivLength)));
            }
        }
    }
}
