using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace VeldeVo
{
    /// <summary>
    /// TripleDES where the key is the MD5 hash of CryptKey as UTF-8 (16 bytes) and the IV is the
    /// 8-byte Vector. Ciphertext is the IV in base64 without its final '=' followed by the
    /// encrypted data in base64.
    /// </summary>
    public class Crypting
    {
        // CryptKey: The key used for the encryption. 
        // It can be any string value.
        public byte[] Vector = ComputeVector();
        public string CryptKey = "CRYPT_KEY_PLACEHOLDER";
        //--------------------------------//

        #region CTOR

        public Crypting()
        {
        }

        /// <summary>
        /// The key string is hashed before use, so any length works.
        /// </summary>
        public Crypting(string sCryptKey)
        {
            CryptKey = sCryptKey;
        }

        /// <summary>
        /// The vector must be 8 bytes, the TripleDES block size. Any other length fails when it is
        /// assigned as the IV.
        /// </summary>
        public Crypting(string sCryptKey, byte[] lbtVector)
        {
            CryptKey = sCryptKey;
            Vector = lbtVector;
        }

        #endregion

        #region Public Methods

        /// <SUMMARY>
        /// Decryption routine. 
        ///</SUMMARY>
        public string Decrypt(string sStringToDecrypt)
        {
            //if there is nothing to be decrypted, nothing is returned
            if (sStringToDecrypt == "")
                return "";

            byte[] byteText;
            //defines the cryptographic encoding class.  
            TripleDESCryptoServiceProvider desCrypto = new TripleDESCryptoServiceProvider();

            //Defines a hash algorithm for the encryption.  
            MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
            // The first 11 characters are the IV with its trailing '=' removed by Encrypt. This
            // overwrites Vector, so a later Encrypt on this instance reuses that IV.
            try
            {
                //restore baVector
                Vector = Convert.FromBase64String(sStringToDecrypt.Substring(0, 11) + "=");

                byteText = Convert.FromBase64String(sStringToDecrypt.Substring(11));


                //The value of the private key 
                //The value of the public key. Because this is a symmetric encryption 
                //algorithm, the private key and the public key have the same value. 
                desCrypto.Key = hashMD5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(CryptKey));
                desCrypto.IV = Vector;

                //Defines the returned type of the encoded text.  
                ICryptoTransform desEncrypt = desCrypto.CreateDecryptor();

                //Returns as a byte array to the encrypted  
                //result of the input string.   
                return System.Text.Encoding.UTF8.GetString(desEncrypt.TransformFinalBlock(byteText, 0, byteText.Length));
            }
            catch (Exception ex)
            {
                // Short, null or malformed input, a wrong key or bad padding all end here. The
                // message is logged and "" is returned.
                CommonHelpers.WriteLogLine(ex.Message);
                return "";
            }
            finally
            {
                //Releases the memory allocated to the encryption calculations.  
                desCrypto.Clear();
                hashMD5.Clear();
                desCrypto = null;
                hashMD5 = null;
            }
        } // end function Decrypt

        /// <SUMMARY>
        /// Encryption routine.
        ///</SUMMARY> 
        public string Encrypt(string sStringToEncrypt)
        {
            // Null input throws from GetBytes and the exception is rethrown.
            TripleDESCryptoServiceProvider desCrypto = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
            try
            {
            //Converts a string type value to a byte array. 
            byte[] byteText = System.Text.Encoding.UTF8.GetBytes(sStringToEncrypt);

            //The value of the private key 
            //The value of the public key. Because this is a symmetric encryption  
            //algorithm, the private key and the public key have the same value.  
            desCrypto.Key = hashMD5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(CryptKey));
            // Every call on one instance uses the same Vector unless Decrypt has replaced it.
            desCrypto.IV = Vector;

            //Defines the returned type of the encoded text.  
            ICryptoTransform desEncrypt = desCrypto.CreateEncryptor();

            //Returns the encoded result.   
            String sEncryptedBitInBase64 = Convert.ToBase64String(desEncrypt.TransformFinalBlock(byteText, 0, byteText.Length));

            String sIVInBase64 = Convert.ToBase64String(Vector);

            // 8 IV bytes always encode to 12 base64 characters ending in a single '='. Dropping
            // that character leaves the 11-character prefix that Decrypt expects.
            return sIVInBase64.Substring( 0, sIVInBase64.Length-1 )+ sEncryptedBitInBase64;

            }
            catch ( System.Security.Cryptography.CryptographicException exc )
            {
                throw exc;
            }
            catch ( System.FormatException exc )
            {
                throw exc;
            }
            catch ( Exception exc )
            {
                throw exc;
            }
            finally
            {
                //Releases the memory allocated to the encryption calculations.  
                desCrypto.Clear();
                hashMD5.Clear();
                desCrypto = null;
                hashMD5 = null;
            }
        } // end function Encrypt


        #endregion  // Public Methods

        #region Class Methods

        //Creates a new random vector from the given random object 
        public static byte[] ComputeVector( Random oRandom )
        {
            // 8 bytes, one TripleDES block.
            byte[] lbtData = new byte[8];

            oRandom.NextBytes(lbtData);

            return lbtData;

        } // end function ComputeVector

        /// <summary>
        /// Default IV source for new instances. Bytes come from the system cryptographic generator.
        /// </summary>
        public static byte[] ComputeVector()
        {
            byte[] lbtData = new byte[8];
            using (RandomNumberGenerator oGenerator = RandomNumberGenerator.Create())
            {
                oGenerator.GetBytes(lbtData);
            }
            return lbtData;
        }

        #endregion //Class Methods
    } // end class Crypting
}
