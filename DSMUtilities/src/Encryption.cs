using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DSMUtilities
{
    /// <summary>
    /// Symmetric encryption of the settings and data files (regpath.dat, DSMConfig.xml,
    /// DSMUsers.xml, the DRM files, FileTransferConfig.xml). The text is UTF-8, encrypted with AES
    /// under a key derived from the passphrase below, and written as Base64 on a single line with
    /// the random IV in front.
    /// </summary>
    public class Encryption
    {
        private const string passPhrase = "DSM-Settings-Protection";
        private static readonly byte[] salt = Encoding.ASCII.GetBytes("BelraTixDSMSalt");

        public static string Encrypt(string plainText)
        {
            using (Aes aes = CreateAes())
            {
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(plainText);
                        cs.Write(data, 0, data.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        public static string Decrypt(string cipherText)
        {
            byte[] data = Convert.FromBase64String(cipherText.Trim());
            using (Aes aes = CreateAes())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (MemoryStream ms = new MemoryStream(data, iv.Length, data.Length - iv.Length))
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (StreamReader sr = new StreamReader(cs, Encoding.UTF8))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Key = new Rfc2898DeriveBytes(passPhrase, salt, 1000).GetBytes(32);
            return aes;
        }
    }
}
