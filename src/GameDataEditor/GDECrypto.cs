/*
 * Turns Rijndael ciphertext back into a UTF-8 string. The key is derived from Pass and Salt with
 * Rfc2898DeriveBytes, and a CBC-mode decryptor built from that key and IV reads the bytes through
 * a CryptoStream. Pass, Salt and IV must all be set before Decrypt is called.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace GameDataEditor
{
    [Serializable]
    public class GDECrypto
    {
        /// <summary>
        /// Key size in bits; divided by 8 it asks the derivation for 32 key bytes.
        /// </summary>
        public const int KEY_LENGTH = 256;
        public byte[] Salt;
        public byte[] IV;
        public string Pass;

        public GDECrypto() { }

        public string Decrypt(byte[] cipherTextBytes)
        {
            string plainText = string.Empty;

            try
            {
                Rfc2898DeriveBytes keyGenerator = new Rfc2898DeriveBytes(Pass, Salt);
                byte[] keyBytes = keyGenerator.GetBytes(KEY_LENGTH / 8);
                // Padded CBC plaintext is never longer than its ciphertext, so a buffer of that
                // length is enough.
                byte[] plainTextBytes = new byte[cipherTextBytes.Length];

                using (RijndaelManaged symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.Mode = CipherMode.CBC;

                    using (ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, IV))
                    {
                        using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
                        {
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                            {
                                int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                                plainText = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // On any failure, such as a wrong password or bad padding, the exception is logged
                // and the empty string set above is returned.
                Debug.LogException(e, null);
            }

            return plainText;
        }
    }
}
