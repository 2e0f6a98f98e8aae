/*
 * Turns text into Base64 AES cipher text and back, with the key and IV both derived from a pass
 * phrase. The WebConfig pair passes its own phrase, while Encrypt and Decrypt take a phrase from
 * callers in the same assembly. Text decrypts only with the phrase it was encrypted with, because
 * CreateAes derives the same key and IV from a given phrase every time.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace BusinessFacade
{
    /// <summary>
    /// Encrypts and decrypts the values kept in Web.config, such as the connection string in the
    /// appSetting "Constring": AES with a key derived from a pass phrase, stored as Base64.
    /// </summary>
    public class WebConfigEnDecryption
    {
        private const string WebConfigPassPhrase = "FleetTracking.WebConfig";

        public static string WebConfigEncrypt(string plainText)
        {
            return Encrypt(plainText, WebConfigPassPhrase);
        }

        public static string WebConfigDecrypt(string cipherText)
        {
            return Decrypt(cipherText, WebConfigPassPhrase);
        }

        internal static string Encrypt(string plainText, string passPhrase)
        {
            using (Aes aes = CreateAes(passPhrase))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                // With the Aes defaults (CBC, PKCS7 padding), the output grows to the next whole
                // 16-byte block past its UTF-8 length: 20 bytes give 32, or 44 Base64 characters,
                // and 16 bytes also give 32.
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        internal static string Decrypt(string cipherText, string passPhrase)
        {
            using (Aes aes = CreateAes(passPhrase))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(cipherText);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        private static Aes CreateAes(string passPhrase)
        {
            Rfc2898DeriveBytes keyBytes = new Rfc2898DeriveBytes(passPhrase, Encoding.UTF8.GetBytes(passPhrase + ".Salt"), 1000);
            Aes aes = Aes.Create();
            aes.Key = keyBytes.GetBytes(32);
            aes.IV = keyBytes.GetBytes(16);
            return aes;
        }
    }
}
