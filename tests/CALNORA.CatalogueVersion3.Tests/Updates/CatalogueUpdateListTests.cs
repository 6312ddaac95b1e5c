/*
 * Checks how CatalogueUpdateList picks its newest version and how CatalogueVersion orders versions
 * by its three parts.
 */
using CALNORA.CatalogueVersion3.Updates;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.Updates
{
    public class CatalogueUpdateListTests
    {
        [Fact]
        public void TheNewestVersionIsTheHighestPackageVersionButAFullUpdate()
        {
            CatalogueUpdateList list = new CatalogueUpdateList();
            list.Updates.Add(new UpdatePackage { VersionNumber = "3.10.0" });
            list.Updates.Add(new UpdatePackage { VersionNumber = "3.9.2" });
            list.Updates.Add(new UpdatePackage { VersionNumber = "3.11.0", IsFullUpdate = true });

            // 3.11.0 is the highest but is a full update, so it is passed over; 3.10.0 beats 3.9.2
            // because the minor parts compare as numbers, 10 against 9, not as text.
            Assert.Equal("3.10.0", list.GetNewestVersion().ToString());
        }

        /// <summary>
        /// Each row differs at one level that outweighs every lower one: minor 1 over patch 9,
        /// major 3 over 2.9.9, and the patch alone.
        /// </summary>
        [Theory]
        [InlineData(3, 1, 0, 3, 0, 9)]
        [InlineData(3, 0, 0, 2, 9, 9)]
        [InlineData(3, 0, 1, 3, 0, 0)]
        public void VersionsOrderByMajorThenMinorThenPatch(int newMajor, int newMinor, int newPatch, int oldMajor, int oldMinor, int oldPatch)
        {
            CatalogueVersion newer = new CatalogueVersion(newMajor, newMinor, newPatch);
            CatalogueVersion older = new CatalogueVersion(oldMajor, oldMinor, oldPatch);

            // < and > are separate operators, so each is checked both true and false.
            Assert.True(older < newer);
            Assert.True(newer > older);
            Assert.False(newer < older);
            Assert.False(older > newer);
        }
    }
}
