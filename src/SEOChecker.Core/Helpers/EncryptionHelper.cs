/*
 * Encrypts strings to Base64 text and decrypts that text back, using Rijndael with the key and IV
 * read from the two private properties. Both directions decode the same Base64 key and IV on every
 * call, so Decrypt reverses Encrypt only while those properties return the same values. Encrypt
 * throws on bad input, while Decrypt turns every failure into an empty string.
 */
using System;
using System.Security.Cryptography;
using System.IO;

namespace SEOChecker.Core.Helpers
{
    public class EncryptionHelper : SingleTon<EncryptionHelper>
    {
        /// <summary>
        /// Encrypt a string.
        /// </summary>
        /// <param name="data">String to be encrypted</param>
        /// <returns>Encrypted string</returns>
        public string Encrypt(string data)
        {
            // Null and empty input are both rejected, so an empty string can never be encrypted.
            if (string.IsNullOrEmpty(data))
            {
                throw new ArgumentNullException("data");
            }

            byte[] encrypted;

            // RijndaelManaged defaults to CBC mode with PKCS7 padding and a 128-bit block, and
            // Decrypt relies on the same defaults.
            using (var rijAlg = new RijndaelManaged())
            {
                // The decoded key must be a length Rijndael accepts (16, 24 or 32 bytes), or the
                // setter throws.
                rijAlg.Key = Convert.FromBase64String(Key);
                rijAlg.IV = Convert.FromBase64String(IV);

                var encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (var swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(data);
                        }
                        // The array is read only after the StreamWriter is disposed, which closes
                        // the CryptoStream and writes the final padded block; reading inside the
                        // writer's block would lose that block. ToArray still works on the closed
                        // MemoryStream.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }
            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// Base64 text decoded into the cipher key by both Encrypt and Decrypt.
        /// </summary>
        private string Key
        {
            get { return "REPLACE_WITH_BASE64_KEY"; }
        }

        private string IV
        {
            get { return "REPLACE_WITH_BASE64_IV"; }
        }

        /// <summary>
        /// Decrypt a string.
        /// </summary>
        /// <param name="encryptedValue">String to be decrypted</param>
        /// <returns>Decrypted string</returns>
        public string Decrypt(string encryptedValue)
        {
            // The try also covers the null check, so empty input, malformed Base64, a wrong key or
            // bad padding all end in the empty-string return below instead of an exception.
            try
            {
                if (string.IsNullOrEmpty(encryptedValue))
                {
                    throw new ArgumentNullException("encryptedValue");
                }

                var cipherText = Convert.FromBase64String(encryptedValue);

                string plaintext;

                using (RijndaelManaged rijAlg = new RijndaelManaged())
                {
                    rijAlg.Key = Convert.FromBase64String(Key);
                    rijAlg.IV = Convert.FromBase64String(IV);

                    var decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                    using (var msDecrypt = new MemoryStream(cipherText))
                    {
                        using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            // Plaintext is read with StreamReader's default UTF-8 decoding, which
                            // matches the StreamWriter used in Encrypt.
                            using (var srDecrypt = new StreamReader(csDecrypt))
                            {
                                plaintext = srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
                return plaintext;
            }
            catch
            {
                // ignored
            }
            return string.Empty;
        }
    }
}
