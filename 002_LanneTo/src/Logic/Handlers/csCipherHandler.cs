using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace LanneTo.Logic.Handlers
{
    /// <summary>
    /// Output layout is salt (32 bytes) + IV (32 bytes) + ciphertext, base64-encoded. Decrypt
    /// slices at these fixed offsets, so sizes and parameters must stay the same in both methods or
    /// previously stored text can no longer be read.
    /// </summary>
    class csCipherHandler
    {
        //Preconfigured Encryption Parameters
        private const int Keysize = 256; //size of AES key we are using
        /// <summary>
        /// Changing this count changes the derived key, so text encrypted before the change would
        /// no longer decrypt.
        /// </summary>
        private const int DerivationIterations = 1000; //specifies how many iterations the rfc2898DeriveBytes
                                                       //function will perform

        /// <summary>
        /// Encrypts specified plaintext using Rijndael symmetric key algorithm
        /// and returns a base64-encoded result.
        /// </summary>
        /// <param name="plainText">
        /// Plaintext value to be encrypted.
        /// </param>
        /// <param name="passPhrase">
        /// Passphrase from which a pseudo-random password will be derived. The
        /// derived password will be used to generate the encryption key.
        /// Passphrase can be any string. In this example we assume that this
        /// passphrase is an ASCII string.
        /// </param>
        /// <returns>
        /// Base64-encoded encrypted data (which can only be decrypted by this class using a passphrase).
        /// </returns>
        public static string Encrypt(string plainText, string passPhrase)
        {
            //generate 256 bits of random entropy - random bytes are added to the
            //generated password before calling rfc2898DeriveBytes
            var saltByte = Generate256BitsOfRandomEntropy();

            //generate 256 bits of random entropy - random bytes are used as an
            //initial vector for encrypting the plain text
            var ivByte = Generate256BitsOfRandomEntropy();

            //get plain text string as an array of UTF8 encoded bytes
            byte[] plainTextByte = Encoding.UTF8.GetBytes(plainText);

            //initiazlies the Rfc2898DerivedBytes class with the pass phrase, salt and number
            //of iterations specified in the preconfigured encryption parameters.
            using (var password = new Rfc2898DeriveBytes(passPhrase, saltByte, DerivationIterations))
            {
                //invoke derivebytes to return pseudo-random key value from password
                byte[] keyBytes = password.GetBytes(Keysize / 8);
                using (var symmetricKey = new RijndaelManaged())
                {
                    // The block size is 256 bits, not the 128 used by AES, so the IV must be 32
                    // bytes. That is why the IV comes from the same 32-byte generator as the salt.
                    symmetricKey.BlockSize = Keysize;
                    symmetricKey.Mode = CipherMode.CBC;
                    // PKCS7 always pads up to a whole 32-byte block. For example, 10 UTF-8 bytes
                    // become 32 bytes of ciphertext, 96 bytes in total and 128 base64 characters.
                    // Empty text still yields one full block.
                    symmetricKey.Padding = PaddingMode.PKCS7;
                    using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, ivByte))
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                            {
                                //begin the encryption
                                cryptoStream.Write(plainTextByte, 0, plainTextByte.Length);
                                //finish the encryption
                                cryptoStream.FlushFinalBlock();
                                //merge together random salt, initial vector (iv) and final encrypted value
                                //into one variable
                                byte[] cipherTextByte = saltByte;
                                // The order salt, IV, ciphertext must match the Take/Skip offsets
                                // in Decrypt.
                                cipherTextByte = cipherTextByte.Concat(ivByte).ToArray();
                                cipherTextByte = cipherTextByte.Concat(memoryStream.ToArray()).ToArray();
                                //close both streams
                                memoryStream.Close();
                                cryptoStream.Close();

                                //returns merged value in base64-string for storage or transport
                                return Convert.ToBase64String(cipherTextByte);
                            }
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Decrypts base64-encoded ciphertext using Rijndael symmetric key algorithm.
        /// </summary>
        /// <param name="cipherText">
        /// Base64-encoded ciphertext value.
        /// </param>
        /// <param name="passPhrase">
        /// Passphrase from which a pseudo-random password will be derived. The
        /// derived password will be used to generate the encryption key.
        /// Passphrase can be any string. In this example we assume that this
        /// passphrase is an ASCII string.
        /// </param>
        /// <returns>
        /// Decrypted data
        /// </returns>
        public static string Decrypt(string cipherText, string passPhrase)
        {
            //convert base64-string value into a array of bytes
            byte[] cipherTextByte = Convert.FromBase64String(cipherText);

            //gets arrays of bytes value from start of cipherTextByte array
            //which represents the salt and iv
            byte[] saltByte = cipherTextByte.Take(32).ToArray();
            // These offsets mirror the layout written by Encrypt: salt at 0, IV at 32, ciphertext
            // from 64 on.
            byte[] ivByte = cipherTextByte.Skip(32).Take(32).ToArray();

            //gets the encrypted array of bytes value from cipher Text
            byte[] ctByte = cipherTextByte.Skip(64).Take(cipherTextByte.Length - 64).ToArray();



            //initiazlies the Rfc2898DerivedBytes class with the pass phrase, salt and number
            //of iterations specified in the preconfigured encryption parameters.
            using (var password = new Rfc2898DeriveBytes(passPhrase, saltByte, DerivationIterations))
            {
                //invoke derivebytes to return pseudo-random key value from password
                byte[] keyBytes = password.GetBytes(Keysize / 8);
                using (var symmetricKey = new RijndaelManaged())
                {
                    // These settings must match Encrypt exactly, or the key and blocks will not
                    // line up.
                    symmetricKey.BlockSize = Keysize;
                    symmetricKey.Mode = CipherMode.CBC;
                    symmetricKey.Padding = PaddingMode.PKCS7;
                    // A wrong passphrase is not detected up front. It typically surfaces while
                    // reading, as a CryptographicException on padding or as garbled text.
                    using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, ivByte))
                    {
                        using (var memoryStream = new MemoryStream(ctByte))
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                            {
                                using (var streamReader = new StreamReader(cryptoStream, Encoding.UTF8))
                                {
                                    return streamReader.ReadToEnd();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns 32 fresh bytes per call. Using it for both salt and IV means encrypting the same
        /// text twice gives different output.
        /// </summary>
        private static byte[] Generate256BitsOfRandomEntropy()
        {
            var randomBytes = new byte[32];
            using (var rngCsp = new RNGCryptoServiceProvider())
            {
                //Fill the array with cryptographically secure random bytes
                rngCsp.GetBytes(randomBytes);
            }
            return randomBytes;
        }
    }
}
