using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using log4net;

namespace CALNORA.CatalogueVersion3.API.Security
{
    /// <summary>
    /// Decrypts files that were encrypted with AES (CBC, PKCS7 padding). The 256 bit key is the
    /// SHA-256 hash of the key text, the 128 bit IV the MD5 hash of the IV text.
    /// </summary>
    public class AESCrypter
    {
        private static readonly ILog Log = LogManager.GetLogger("AESCrypter");

        private byte[] _key;
        private byte[] _iv;

        private byte[] Key
        {
            get { return _key; }
            set { _key = value; }
        }

        private byte[] IV
        {
            get { return _iv; }
            set { _iv = value; }
        }

        public AESCrypter(string key, string iv)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                Key = sha256.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
            using (MD5 md5 = MD5.Create())
            {
                IV = md5.ComputeHash(Encoding.UTF8.GetBytes(iv));
            }
        }

        /// <summary>
        /// Decrypts the source file into the destination file. A file that does not decrypt
        /// leaves no destination file behind.
        /// </summary>
        /// <returns>True if the file was decrypted.</returns>
        public bool DecryptFile(string sourceFilePath, string destinationFilePath)
        {
            try
            {
                using (Aes aes = Aes.Create())
                using (ICryptoTransform decryptor = aes.CreateDecryptor(Key, IV))
                using (FileStream source = File.OpenRead(sourceFilePath))
                using (CryptoStream cryptoStream = new CryptoStream(source, decryptor, CryptoStreamMode.Read))
                using (FileStream destination = File.Create(destinationFilePath))
                {
                    cryptoStream.CopyTo(destination);
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to decrypt file {0} due to: {1}", sourceFilePath, ex.Message), ex);
                if (File.Exists(destinationFilePath))
                    File.Delete(destinationFilePath);
            }
            return false;
        }
    }
}
