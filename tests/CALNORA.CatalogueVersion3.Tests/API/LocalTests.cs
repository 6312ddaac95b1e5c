/*
 * Checks the local folder requirements, the free-space check for a list of assets and the mail
 * export, all against the folders that LocalDirectories names under TestEnvironment.Root. The mail
 * test reads back the .eml files that EMailAPI writes into the local export temp folder and looks
 * for encoded headers, body and attachment in their text.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CALNORA.CatalogueVersion3.API.EMail;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Local.FileSystem.Models.AvailableSpaceModel;
using CALNORA.CatalogueVersion3.API.Local.Requirements;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Tests.SQLite;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.API
{
    public class LocalTests
    {
        public LocalTests()
        {
            // xUnit builds a new instance for each test, so every test first checks that the root
            // folder exists.
            Assert.True(Directory.Exists(TestEnvironment.Root));
        }

        [Fact]
        public void MissingRequiredFoldersAreCreatedAgain()
        {
            // The first call makes sure every required folder is there; after two of them are
            // deleted, the second call must return false and must also have created both folders
            // again.
            RequirementAPI.CheckAreRequiredFolderExsist();
            Directory.Delete(LocalDirectories.Folder_Images_AbsolutPath, true);
            Directory.Delete(LocalDirectories.Folder_Collections_AbsolutPath, true);

            Assert.False(RequirementAPI.CheckAreRequiredFolderExsist());

            Assert.True(Directory.Exists(LocalDirectories.Folder_Images_AbsolutPath));
            Assert.True(Directory.Exists(LocalDirectories.Folder_Collections_AbsolutPath));
        }

        [Fact]
        public void AnAssetListLargerThanTheFreeSpaceIsRefused()
        {
            PublicationAsset small = SQLiteDataBaseTests.NewPublication("1");
            PublicationAsset huge = SQLiteDataBaseTests.NewPublication("2");
            // The huge publication alone is as large as the whole free space reported, so adding
            // the small one goes past it, while the small one alone must fit.
            huge.AssetDocument.Size = new FileSize(AvailableSpaceModel.GetAvailableSpace());

            Assert.True(AvailableSpaceModel.IsEnoughSpaceAvailable(new List<Asset> { small }));
            Assert.False(AvailableSpaceModel.IsEnoughSpaceAvailable(new List<Asset> { small, huge }));
        }

        [Fact]
        public void TheMailHandedOverCarriesSubjectBodyRecipientsAndAttachments()
        {
            PublicationAsset publication = SQLiteDataBaseTests.NewPublication("77");
            Directory.CreateDirectory(LocalDirectories.Folder_Publications_AbsolutPath);
            File.WriteAllText(publication.GetLocalDocumentFilePath(), "%PDF-1.4 content");
            Directory.CreateDirectory(LocalDirectories.Folder_LocalTemp_Export_AbsolutPath);
            // Earlier .eml files are deleted so that Single below finds only the message written
            // by this call.
            foreach (string oldMessage in Directory.GetFiles(LocalDirectories.Folder_LocalTemp_Export_AbsolutPath)) File.Delete(oldMessage);

            EMailAPI.SendEmail("Pump manual", "Please find attached", publication);

            // X-Unsent: 1 marks the message as a draft to mail clients that honour it, and the
            // subject and the attachment's file name (the asset ID plus .pdf) are expected as
            // UTF-8 Base64 encoded words.
            string message = File.ReadAllText(Directory.GetFiles(LocalDirectories.Folder_LocalTemp_Export_AbsolutPath, "*.eml").Single());
            Assert.Contains("X-Unsent: 1", message);
            Assert.Contains("Subject: =?utf-8?B?" + System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("Pump manual")) + "?=", message);
            Assert.Contains(System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("Please find attached")), message);
            Assert.Contains(System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("%PDF-1.4 content")), message);
            Assert.Contains("filename=\"=?utf-8?B?" + System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("77.pdf")) + "?=\"", message);

            // This second mail is built by hand with two recipients, which must share one To
            // header separated by a comma; the first message is still in the folder, so any of the
            // files may match.
            EMail supportMail = new EMail { SubjectText = "Support" };
            supportMail.Recipients.Add(new Recipient("support@calnora.example"));
            supportMail.Recipients.Add(new Recipient("group@calnora.example"));
            EMailAPI.SendEmail(supportMail);
            Assert.Contains(Directory.GetFiles(LocalDirectories.Folder_LocalTemp_Export_AbsolutPath, "*.eml").Select(File.ReadAllText),
                text => text.Contains("To: support@calnora.example, group@calnora.example"));
        }
    }
}
