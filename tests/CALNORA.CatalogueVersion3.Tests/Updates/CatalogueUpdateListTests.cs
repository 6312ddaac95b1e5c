using System.IO;
using System.Xml.Serialization;
using CALNORA.CatalogueVersion3.Updates;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.Updates
{
    public class CatalogueUpdateListTests
    {
        private const string UpdateListXml =
            "<CatalogueUpdateList>" +
            "  <TotalTimeOutInMilliseconds>600000</TotalTimeOutInMilliseconds>" +
            "  <Updates>" +
            "    <UpdatePackage>" +
            "      <VersionNumber>3.10.0</VersionNumber>" +
            "      <IsFullUpdate>false</IsFullUpdate>" +
            "      <IsMigrationUpdate>true</IsMigrationUpdate>" +
            "      <MigrationApplication><Path>migrate.exe</Path><Arguments>-q</Arguments><TimeOut>5000</TimeOut></MigrationApplication>" +
            "      <UpdateFiles>" +
            "        <UpdateFile>" +
            "          <GUID>8d0c</GUID>" +
            "          <FileName>Application binaries</FileName>" +
            "          <AssignedFile>application</AssignedFile>" +
            "          <Source>http://host/app-3.10.0.zip</Source>" +
            "          <DownloadDestination></DownloadDestination>" +
            "          <UnzipDestination>\\data\\application\\bin</UnzipDestination>" +
            "          <Md5CheckSum>0123456789abcdef0123456789abcdef</Md5CheckSum>" +
            "          <BackupConfiguration><GUID>b1</GUID><BackupSource>\\data\\application\\bin</BackupSource></BackupConfiguration>" +
            "        </UpdateFile>" +
            "      </UpdateFiles>" +
            "    </UpdatePackage>" +
            "    <UpdatePackage>" +
            "      <VersionNumber>3.9.2</VersionNumber>" +
            "      <IsFullUpdate>true</IsFullUpdate>" +
            "      <UpdateFiles>" +
            "        <UpdateFile><GUID>f9</GUID><AssignedFile>full</AssignedFile></UpdateFile>" +
            "      </UpdateFiles>" +
            "    </UpdatePackage>" +
            "  </Updates>" +
            "</CatalogueUpdateList>";

        private static CatalogueUpdateList ReadUpdateList()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(CatalogueUpdateList));
            using (StringReader reader = new StringReader(UpdateListXml))
            {
                return (CatalogueUpdateList)serializer.Deserialize(reader);
            }
        }

        [Fact]
        public void AnUpdateListReadsWithItsPackagesFilesAndBackups()
        {
            CatalogueUpdateList list = ReadUpdateList();

            Assert.Equal(600000, list.TotalTimeOutInMilliseconds);
            Assert.Equal(2, list.Updates.Count);

            UpdatePackage package = list.Updates[0];
            Assert.Equal("3.10.0", package.Version.ToString());
            Assert.False(package.IsFullUpdate);
            Assert.True(package.IsMigrationUpdate);
            Assert.False(package.MigrationApplication.IsEmpty);
            Assert.Equal(5000, package.MigrationApplication.TimeOut);

            UpdateFile file = Assert.Single(package.UpdateFiles);
            Assert.Equal("http://host/app-3.10.0.zip", file.Source);
            Assert.Equal("", file.DownloadDestination);
            Assert.Equal("\\data\\application\\bin", file.UnzipDestination);
            Assert.Equal("b1", file.BackupConfiguration.GUID);
            Assert.Equal("\\data\\application\\bin", file.BackupConfiguration.BackupSource);

            UpdatePackage fullUpdate = list.Updates[1];
            Assert.True(fullUpdate.IsFullUpdate);
            Assert.Equal("3.9.2", fullUpdate.Version.ToString());
            Assert.True(fullUpdate.MigrationApplication.IsEmpty);

            package.RefreshFileVersion();
            Assert.Equal("3.10.0", file.FileVersion.ToString());
        }

        [Fact]
        public void TheNewestVersionIsTheHighestPackageVersion()
        {
            CatalogueUpdateList list = ReadUpdateList();

            Assert.Equal("3.10.0", list.GetNewestVersion().ToString());
        }

        [Theory]
        [InlineData(3, 1, 0, 3, 0, 9)]
        [InlineData(3, 0, 0, 2, 9, 9)]
        [InlineData(3, 0, 1, 3, 0, 0)]
        public void VersionsOrderByMajorThenMinorThenPatch(int newMajor, int newMinor, int newPatch, int oldMajor, int oldMinor, int oldPatch)
        {
            CatalogueVersion newer = new CatalogueVersion(newMajor, newMinor, newPatch);
            CatalogueVersion older = new CatalogueVersion(oldMajor, oldMinor, oldPatch);

            Assert.True(older < newer);
            Assert.True(newer > older);
            Assert.False(newer < older);
            Assert.False(older > newer);
        }
    }
}
