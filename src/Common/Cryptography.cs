using System;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace WELVOVIO.Framework.Core.Common
{
    public class Cryptography
    {
        #region Properties

        private static readonly byte[] salt = Encoding.ASCII.GetBytes("Ent3r your oWn S@lt h3Re");

        #endregion

        #region Methods

        /// <summary>
        /// Encrypts a string using the key provided
        /// </summary>
        /// <param name="text"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Encrypt(string text, string key)
        {
            RijndaelManaged aes = GetAlgorithm(key);

            byte[] encrypted;

            // encrypt
            using (ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
            {
                byte[] plainBytes = Encoding.UTF8.GetBytes(text);
                encrypted = InMemoryCrypt(plainBytes, encryptor);
            }

            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// Decrypts a string using the key provided
        /// </summary>
        /// <param name="text"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Decrypt(string text, string key)
        {
            RijndaelManaged aes = GetAlgorithm(key);

            byte[] decrypted;

            // decrypt
            using (ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
            {
                byte[] cipherBytes = Convert.FromBase64String(text);
                decrypted = InMemoryCrypt(cipherBytes, decryptor);
            }

            return Encoding.UTF8.GetString(decrypted);
        }

        /// <summary>
        /// Encrypts and decrypts in memory instead of writing the data to disk
        /// </summary>
        /// <param name="data"></param>
        /// <param name="transform"></param>
        /// <returns></returns>
        static byte[] InMemoryCrypt(byte[] data, ICryptoTransform transform)
        {
            MemoryStream memory = new MemoryStream();
            using (Stream stream = new CryptoStream(memory, transform, CryptoStreamMode.Write))
            {
                stream.Write(data, 0, data.Length);
            }

            return memory.ToArray();
        }

        /// <summary>
        /// Creats the encyrption/decryption object
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        static RijndaelManaged GetAlgorithm(string password)
        {
            var rfc = new Rfc2898DeriveBytes(password, salt);

            var aes = new RijndaelManaged();
            int keyBytes = aes.KeySize / 8; // convert bit count to byte count
            int blockBytes = aes.BlockSize / 8;

            aes.Key = rfc.GetBytes(keyBytes);
            aes.IV = rfc.GetBytes(blockBytes);

            return aes;
        }

        #endregion
    }
}
