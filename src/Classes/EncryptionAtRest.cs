/*
 * Encrypts and decrypts strings with AES for storage, using one key and IV held in a KeyInfo.
 * KeyInfo either generates a random pair, decodes one from Base64, or takes raw bytes, and it
 * exposes Base64 forms so a generated pair can be saved and rebuilt later. EncryptionAtRestService
 * applies that single pair to every call: Encrypt turns text into Base64 ciphertext and Decrypt
 * reverses it. Both methods swallow exceptions, returning empty on an encrypt failure and the
 * input unchanged on a decrypt failure.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace GodsEye.Classes
{
    public class KeyInfo
    {
        public byte[] Key { get; }
        public byte[] Iv { get; }
        /// <summary>
        /// Produces the same Base64 text that the string constructor decodes, so KeyString and
        /// IVString round-trip into an equal KeyInfo.
        /// </summary>
        public string KeyString => Convert.ToBase64String(Key);

        public string IVString => Convert.ToBase64String(Iv);


        /// <summary>
        /// Aes.Create fills Key and IV with fresh random bytes, by default a 32-byte key and a
        /// 16-byte IV.
        /// </summary>
        public KeyInfo()
        {
            using (Aes aes = Aes.Create())
            {
                Key = aes.Key;
                Iv = aes.IV;
            }
        }

        /// <summary>
        /// Base64 decoding throws FormatException on bad text. Lengths are not checked here, so a
        /// wrong-sized key or IV only fails when Aes.Key or Aes.IV is set, and Encrypt and Decrypt
        /// catch that.
        /// </summary>
        public KeyInfo(string key, string iv)
        {
            Key = Convert.FromBase64String(key);
            Iv = Convert.FromBase64String(iv);
        }

        public KeyInfo(byte[] key, byte[] iv)
        {
            Key = key;
            Iv = iv;
        }
    }

    public class EncryptionAtRestService
    {
        private readonly KeyInfo _keyInfo;

        /// <summary>
        /// A null KeyInfo is accepted, and every Encrypt and Decrypt call then returns an empty
        /// string without touching the cipher.
        /// </summary>
        public EncryptionAtRestService(KeyInfo keyInfo = null)
        {
            _keyInfo = keyInfo;
        }
        
        /// <summary>
        /// Encypts given input string.
        /// If key is null or input is empty, returns an empty string.
        /// If encryption fails, returns an empty string
        /// </summary>
        public string Encrypt(string input)
        {
            string encrypted = String.Empty;
            try
            {
                if (!string.IsNullOrEmpty(input) && _keyInfo != null)
                {
                    encrypted = Convert.ToBase64String(EncryptStringToBytes_Aes(input, _keyInfo.Key, _keyInfo.Iv));
                }  
            }
            catch
            {
                encrypted = String.Empty;
            }

            return encrypted;
        }
        
        /// <summary>
        /// Decrypts given input string.
        /// If key is null or input is empty, returns an empty string.
        /// If decryption fails, returns input string
        /// </summary>
        public string Decrypt(string cipherText)
        {
            string decrypted = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(cipherText) && _keyInfo != null)
                {
                    var encryptedText = Convert.FromBase64String(cipherText);
                    decrypted = DecryptStringFromBytes_Aes(encryptedText, _keyInfo.Key, _keyInfo.Iv);
                }  
            }
            catch
            {
                // Any failure, such as text that is not valid Base64 or a padding error from a
                // wrong key, returns the input as given, so a non-Base64 value passes through
                // unchanged.
                decrypted = cipherText;
            }

            return decrypted;
        }
        
        private byte[] EncryptStringToBytes_Aes(string plainText, byte[] key, byte[] iv)
        {
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException("plainText");
            }

            if (key == null || key.Length == 0)
            {
                throw new ArgumentNullException("key");
            }

            if (iv == null || iv.Length == 0)
            {
                throw new ArgumentNullException("iv");
            }

            byte[] encrypted;

            using (Aes aes = Aes.Create())
            {
                // Setting Key and IV throws CryptographicException unless the key is 16, 24 or 32
                // bytes and the IV is 16 bytes. The default mode is CBC with PKCS7 padding, so
                // "hello" (5 UTF-8 bytes) pads to one 16-byte block, which Encrypt returns as 24
                // Base64 characters.
                aes.Key = key;
                aes.IV = iv;

                // Create an encryptor to perform the stream transform.
                var encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
                
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter sw = new StreamWriter(cs))
                        {
                            sw.Write(plainText);
                        }

                        // The array is read only after the StreamWriter is disposed, because
                        // disposing it closes the CryptoStream, which writes the final padded
                        // block. ToArray still works even though that chain has also closed ms.
                        encrypted = ms.ToArray();
                    }
                }
            }
            return encrypted;
        }

        private string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] key, byte[] iv)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length == 0)
            {
                throw new ArgumentNullException("cipherText");
            }

            if (key == null || key.Length == 0)
            {
                throw new ArgumentNullException("key");
            }

            if (iv == null || iv.Length == 0)
            {
                throw new ArgumentNullException("iv");
            }


            string plaintext = null;

            // Create an Aes object
            // with the specified key and IV.
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = iv;

                // Create a decryptor to perform the stream transform.
                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                // Create the streams used for decryption.
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        // StreamReader decodes the bytes as UTF-8, matching the StreamWriter
                        // default used when encrypting. A wrong key or corrupted input normally
                        // fails the padding check here with CryptographicException.
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }

            return plaintext;
        }
    }
}
