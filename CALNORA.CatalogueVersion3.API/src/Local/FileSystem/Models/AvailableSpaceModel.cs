using System.Collections.Generic;
using System.Linq;
using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.API.Local.FileSystem.Models.AvailableSpaceModel
{
    /// <summary>
    /// Whether the drive the application runs from has room for assets or packages, keeping the
    /// application's reserve (see ApplicationDriveInfo).
    /// </summary>
    public static class AvailableSpaceModel
    {
        public static bool IsEnoughSpaceAvailable(long sizeInByte)
        {
            return ApplicationDriveInfo.IsEnoughSpace(sizeInByte);
        }

        public static bool IsEnoughSpaceAvailable(FileSize size)
        {
            return ApplicationDriveInfo.IsEnoughSpace(size);
        }

        /// <summary>
        /// Room for the document of the asset.
        /// </summary>
        public static bool IsEnoughSpaceAvailable(Asset asset)
        {
            return IsEnoughSpaceAvailable(asset.AssetDocument.Size);
        }

        /// <summary>
        /// Room for the documents of all the assets together.
        /// </summary>
        public static bool IsEnoughSpaceAvailable(List<Asset> assets)
        {
            return IsEnoughSpaceAvailable(assets.Sum(asset => asset.AssetDocument.Size.SizeInByte));
        }

        /// <summary>
        /// The free space of the application's drive in byte.
        /// </summary>
        public static long GetAvailableSpace()
        {
            return ApplicationDriveInfo.FindApplicationDriveInfo().AvailableFreeSpace;
        }
    }
}
