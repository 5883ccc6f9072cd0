using System;
using System.Security.Cryptography;
using System.Text;

namespace QUADABEX
{
    /// <summary>
    /// AES-128 for JSON bodies, as IxviLio.Crypto does it for packets: CBC with a zero IV and
    /// PKCS7 padding, the cipher text carried as Base64. The shared key is a placeholder.
    /// </summary>
    public static class AES
    {
        private const string SHARED_KEY = "PLACEHOLDER_KEY_";

        public static string AESEncrypt128(string input, string customKey)
        {
            using (Aes aes = CreateAes(customKey))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plainBytes = Encoding.UTF8.GetBytes(input);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length));
            }
        }

        public static string AESDecrypt128(string input, string customKey)
        {
            using (Aes aes = CreateAes(customKey))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] cipherBytes = Convert.FromBase64String(input);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length));
            }
        }

        /// <summary>
        /// Without a custom key the shared key is used.
        /// </summary>
        private static Aes CreateAes(string customKey)
        {
            Aes aes = Aes.Create();
            aes.KeySize = 128;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = Encoding.UTF8.GetBytes(customKey ?? SHARED_KEY);
            aes.IV = new byte[16];
            return aes;
        }
    }
}
