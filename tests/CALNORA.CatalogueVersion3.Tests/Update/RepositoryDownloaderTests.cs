/*
 * Checks that the update list is fetched over HTTP, decrypted and read back as a
 * CatalogueUpdateList. Encrypt mirrors the downloader's decryption, and EncryptedList turns a list
 * into XML before encrypting it. Download serves those bytes from a loopback server under the
 * list's file name and points WebAPI at that server, so the static downloader call reads them. The
 * tests cover a readable list, a slow answer followed by a retry, and bytes that were never
 * encrypted.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using CALNORA.CatalogueVersion3.API.Update;
using CALNORA.CatalogueVersion3.API.Web;
using CALNORA.CatalogueVersion3.Updates;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.Update
{
    public class RepositoryDownloaderTests
    {
        /// <summary>
        /// Encrypts the way AESCrypter decrypts: AES-CBC/PKCS7, key SHA-256 of the key text, IV MD5
        /// of the IV text.
        /// </summary>
        internal static byte[] Encrypt(byte[] plain)
        {
            // SHA-256 yields a 32-byte key, so this is AES-256, and MD5 yields the 16-byte IV that
            // AES needs; Aes.Create defaults to CBC with PKCS7 padding.
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(RepositoryDownloader.AesKEY)), MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(RepositoryDownloader.AesIV))))
            {
                // PKCS7 pads up to the next 16-byte block, so 100 bytes of XML become 112 bytes of
                // ciphertext.
                return encryptor.TransformFinalBlock(plain, 0, plain.Length);
            }
        }

        internal static byte[] EncryptedList(CatalogueUpdateList list)
        {
            using (MemoryStream xml = new MemoryStream())
            {
                // The list is serialized to XML first so that the decrypted bytes deserialize back
                // into the same type.
                new XmlSerializer(typeof(CatalogueUpdateList)).Serialize(xml, list);
                return Encrypt(xml.ToArray());
            }
        }

        private static CatalogueUpdateList Download(byte[] serverFile)
        {
            using (LoopbackServer server = new LoopbackServer())
            {
                server.WriteFile("DigitalCatalogueUpdates.calnora", serverFile);
                // The download reads from the address set here, so it has to be set before the
                // call.
                WebAPI.DownloadServerAddress = server.Address;
                return RepositoryDownloader.DownloadAndDecryptCatalogueUpdateConfiguration();
            }
        }

        [Fact]
        public void TheEncryptedUpdateListIsFetchedAndRead()
        {
            CatalogueUpdateList list = new CatalogueUpdateList { TotalTimeOutInMilliseconds = 60000 };
            UpdatePackage package = new UpdatePackage { VersionNumber = "3.2.1" };
            package.UpdateFiles.Add(new UpdateFile { GUID = "g1", FileName = "binaries", Source = "http://host/app.zip", DownloadDestination = "" });
            list.Updates.Add(package);

            CatalogueUpdateList read = Download(EncryptedList(list));

            Assert.Equal(60000, read.TotalTimeOutInMilliseconds);
            UpdateFile file = Assert.Single(Assert.Single(read.Updates).UpdateFiles);
            Assert.Equal("http://host/app.zip", file.Source);
            // The file itself was given no version; reading back 3.2.1 shows it takes the version
            // of its package.
            Assert.Equal("3.2.1", file.FileVersion.ToString());
        }

        [Fact]
        public void AListThatTookTooLongIsFetchedAgainByTheNextCheck()
        {
            using (LoopbackServer server = new LoopbackServer())
            {
                server.WriteFile("DigitalCatalogueUpdates.calnora", EncryptedList(new CatalogueUpdateList()));
                WebAPI.DownloadServerAddress = server.Address;
                // An 11 second delay is longer than the download waits, so the check gives null
                // rather than a list.
                server.DelayInMilliseconds = 11000;
                Assert.Null(RepositoryDownloader.DownloadAndDecryptCatalogueUpdateConfiguration());

                // With the delay removed the same call succeeds, so an earlier failed fetch does
                // not block the next check.
                server.DelayInMilliseconds = 0;
                Assert.NotNull(RepositoryDownloader.DownloadAndDecryptCatalogueUpdateConfiguration());
            }
        }

        [Fact]
        public void AListThatDoesNotDecryptGivesNull()
        {
            // These 24 ASCII bytes are not a whole number of 16-byte blocks, so decryption cannot
            // succeed and the downloader returns null instead of throwing.
            Assert.Null(Download(Encoding.ASCII.GetBytes("this was never encrypted")));
        }
    }
}
