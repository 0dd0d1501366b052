/*
 * Encode appends 32 random bytes to the UTF-8 text, encrypts the result with Triple DES (ECB,
 * PKCS7) under a fixed 16-byte key and returns Base64. Decode reverses this by decoding the
 * Base64, decrypting with the same key and settings, and dropping the trailing salt. Both methods
 * return an empty string for empty input, and they must keep the same key, mode, padding and salt
 * length.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SydaNia
{
    public class Lib
    {
        /// <summary>
        /// Decode strips exactly this many bytes from the end, so both methods rely on it.
        /// </summary>
        private const int saltLength = 32;
        public static string Encode(string instr)
        {
            if (instr == "")
            {
                return "";
            }
            var bytesToEncode = Encoding.UTF8.GetBytes(instr);
            byte[] saltBytes = new byte[saltLength];

            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            rng.GetBytes(saltBytes);

            byte[] bytesSalted = new byte[bytesToEncode.Length + saltBytes.Length];
            Buffer.BlockCopy(bytesToEncode, 0, bytesSalted, 0, bytesToEncode.Length);
            // The salt goes after the text, so "ab" gives 2 + 32 = 34 bytes, which PKCS7 pads to
            // 40 before encryption.
            Buffer.BlockCopy(saltBytes, 0, bytesSalted, bytesToEncode.Length, saltBytes.Length);

            // placeholder key
            byte[] keyBytes = new byte[16] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };

            var tripleDes = new TripleDESCryptoServiceProvider()
            {
                Key = keyBytes,
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };
            var encoded = tripleDes.CreateEncryptor().TransformFinalBlock(bytesSalted, 0, bytesSalted.Length);
            tripleDes.Clear();
            return Convert.ToBase64String(encoded, 0, encoded.Length);
        }

        public static string Decode(string instr)
        {
            if (instr == "")
            {
                return "";
            }
            byte[] bytesToDecode;
            try
            {
                bytesToDecode = Convert.FromBase64String(instr);
            }
            catch
            {
                // Malformed Base64 returns an empty string instead of an exception.
                return "";
            }
            // placeholder key
            byte[] keyBytes = new byte[16] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };

            var tripleDes = new TripleDESCryptoServiceProvider()
            {
                Key = keyBytes,
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };
            var decoded = tripleDes.CreateDecryptor().TransformFinalBlock(bytesToDecode, 0, bytesToDecode.Length);
            tripleDes.Clear();

            // The salt is removed by length alone, so 34 decrypted bytes leave the 2 text bytes.
            byte[] saltedRemoved = new byte[decoded.Length - saltLength];
            Buffer.BlockCopy(decoded, 0, saltedRemoved, 0, decoded.Length - saltLength);
            return Encoding.UTF8.GetString(saltedRemoved);
        }
   }
}
