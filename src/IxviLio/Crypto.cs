using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace IxviLio
{
    /// <summary>
    /// 암호화 및 소켓의 기본 타입.
    /// 패킷 전달 시 Json데이터를 Byte 배열로 변환후 암호화 패킷을 소켓으로 전달
    /// C# 기준 Encoding은 "UTF-8" 형식으로 인코딩 -> Protocol 내에서 GetBytes 것으로 대체
    /// </summary>
    public static class Crypto
    {
        /* AES128 비트마스킹 */
        static string sharedKey = "PLACEHOLDER_KEY_";
        /// <summary>
        /// This is off by default, and while it stays off AESEncrypt128 and AESDecrypt128 return
        /// their input unchanged.
        /// </summary>
        public static bool UsingAES128 = false;

        private static byte[] CryptKey = Encoding.ASCII.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!");

        /// <summary>
        /// Encrypt 
        /// AES256 Encoding
        /// Padding.PKCS7 : BlockSize로 Padding(패딩) -> 여러개의 Block를 묶을 때의 문제점이 있지만, AES에서 출력값이 행렬화 되어있기 때문에
        /// Padding.zero 형태로 AES 암호화 후 ASCII Code의 값을 출력하고 C#라이브러리로는 불가능
        /// AES의 Initial Vector : 무작위 값을 통해 그 값이 각 plain text block과 XOR연산이 되어 Encrypting이 되도록 한다.
        /// 이를 통해 Cipher block XORed with next plain block를 일정 수준 방지한다.
        /// </summary>
        /// <param name="source"> 패킷, Plain byte array </param>
        /// <returns> byte array </returns>
        public static byte[] Encrypt(byte[] source)
        {
            try
            {
                Aes oAes = Aes.Create();
                oAes.Mode = CipherMode.CBC;
                // Aes accepts only 16, 24 or 32 byte keys; any other length throws here and the
                // method returns null.
                oAes.Key = CryptKey;
                // A fresh IV is made on every call and written ahead of the ciphertext, so Decrypt
                // can read it back.
                oAes.GenerateIV();

                UnityEngine.Debug.Log("TEST1: " + Encoding.Default.GetString(oAes.IV) + " / SIZE: " + oAes.IV.Length);
                UnityEngine.Debug.Log("TEST2: / SIZE: " + source.Length);

                ICryptoTransform encryptor = oAes.CreateEncryptor(oAes.Key, oAes.IV);

                using (MemoryStream ms = new MemoryStream())
                {
                    // Output layout is the 16-byte IV and then the ciphertext, Base64 encoded as
                    // UTF-8 bytes. A 20-byte input pads to 32 bytes, plus 16 bytes of IV gives 48
                    // bytes, which becomes 64 Base64 characters.
                    ms.Write(oAes.IV, 0, oAes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    {
                        // The inner using must close before ms.ToArray, because disposing the
                        // CryptoStream writes the final padded block.
                        cs.Write(source, 0, source.Length);
                    }

                    string strByte = Convert.ToBase64String(ms.ToArray());
                    return Encoding.UTF8.GetBytes(strByte);
                }
            }
            catch (Exception e)
            {
                // Any failure returns null instead of throwing, so callers must check the result.
                UnityEngine.Debug.Log("Encrypt Error: " + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Decrypt Decoding
        /// </summary>
        /// <param name="source"> 패킷 Encrypt byte array </param>
        /// <returns> byte Array </returns>
        public static byte[] Decrypt(byte[] source)
        {
            try
            {
                Aes oAes = Aes.Create();
                oAes.Mode = CipherMode.CBC;
                // PKCS7 matches the default padding that Encrypt relies on.
                oAes.Padding = PaddingMode.PKCS7;
                oAes.Key = CryptKey;

                string strByte = Encoding.UTF8.GetString(source);
                byte[] forIV = Convert.FromBase64String(strByte);
                // With a 128-bit block size the first 16 bytes are the IV. Input shorter than that
                // throws in Array.Copy, and null is returned.
                byte[] iv = new byte[oAes.BlockSize / 8];
                Array.Copy(forIV, 0, iv, 0, iv.Length);

                ICryptoTransform decryptor = oAes.CreateDecryptor(oAes.Key, iv);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
                    {
                        // Only the bytes after the IV are decrypted.
                        cs.Write(forIV, iv.Length, forIV.Length - iv.Length);
                    }

                    return ms.ToArray();
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log("Decrypt Error: " + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 서버 코드 변경으로 인한 Crypt Encoding 방식 변화
        /// </summary>
        /// <param name="Input"></param>
        /// <returns></returns>
        public static byte[] AESEncrypt128(byte[] Input, string customKey = null)
        {
            if (!UsingAES128)
                return Input;

            // 키는 최소 16자입니다 (128비트),24(192),32(256)
            // 암호화 할 순수 데이터는 Input으로 받습니다
            // 이후 암호화 할 수 있도록 키 값 설정
            String key;
            // A custom key is used only when it is exactly 16 characters; anything else falls back
            // to sharedKey. Non-ASCII characters encode to more than 16 UTF-8 bytes, and a byte
            // length the algorithm rejects throws when Key is set.
            if (customKey != null && customKey.Length == 16)
            {
                key = customKey;
            }
            else
            {
                key = sharedKey;
            }
            var rijndael = new RijndaelManaged();
            rijndael.KeySize = 128;
            rijndael.BlockSize = 128;
            rijndael.Mode = CipherMode.CBC;
            rijndael.Padding = PaddingMode.PKCS7;
            rijndael.Key = Encoding.UTF8.GetBytes(key);
            // Both 128-bit methods use this all-zero IV and never send it, so they must change
            // together. The same key and input always give the same output.
            rijndael.IV = new byte[rijndael.BlockSize / 8];
            ICryptoTransform encryptor = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV);
            byte[] Result = null;

            // 암호화를 완료해서 반환
            using (var msEncrypt = new MemoryStream())
            {
                using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    csEncrypt.Write(Input, 0, Input.Length);
                }
                Result = msEncrypt.ToArray();
            }
            // The result is Base64 text as UTF-8 bytes, which is the form AESDecrypt128 expects.
            return Encoding.UTF8.GetBytes(Convert.ToBase64String(Result));
        }

        public static byte[] AESDecrypt128(byte[] Input, string customKey = null)
        {
            if (!UsingAES128)
                return Input;

            // 키는 최소 16자입니다 (128비트),24(192),32(256)
            // 복호화 할 데이터는 Input으로 받습니다
            // 이후 복호화 할 수 있도록 키 값 설정
            String key;
            if (customKey != null && customKey.Length == 16)
            {
                key = customKey;
            }
            else
            {
                key = sharedKey;
            }
            var rijndael = new RijndaelManaged();
            rijndael.KeySize = 128;
            rijndael.BlockSize = 128;
            rijndael.Mode = CipherMode.CBC;
            rijndael.Padding = PaddingMode.PKCS7;
            rijndael.Key = Encoding.UTF8.GetBytes(key);
            rijndael.IV = new byte[rijndael.BlockSize / 8];
            // With no arguments, this uses the Key and IV set just above.
            ICryptoTransform decryptor = rijndael.CreateDecryptor();
            byte[] Result = null;

            // 복호화를 완료해서 반환
            using (var msEncrypt = new MemoryStream())
            {
                using (var csEncrypt = new CryptoStream(msEncrypt, decryptor, CryptoStreamMode.Write))
                {
                    // Input that is not valid Base64 throws a FormatException that is not caught
                    // here, unlike Decrypt, which returns null on failure.
                    byte[] test = Convert.FromBase64String(Encoding.UTF8.GetString(Input));
                    csEncrypt.Write(test, 0, test.Length);
                }
                Result = msEncrypt.ToArray();
            }

            return Result;
        }

    }
}
