using System.IO;

using CALNORA.CatalogueVersion3.API.Local.FileSystem;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
	/// <summary>
	/// Extendes the class <see cref="DriveInfo"/> with additional properties.
	/// </summary>
	public class DriveInfoExtension
	{
		/// <summary>
		/// Gets or sets a <see cref="DriveInfo"/> instance.
		/// </summary>
		public DriveInfo ExtensionDriveInfo { get; set; }

		/// <summary>
		/// Gets the used disc space in bytes.
		/// </summary>
		public long UsedDiscSpace
		{
			get
			{
				// AvailableFreeSpace is the space free for the current user. Any space withheld
				// from that user therefore counts as used. For example, 500 GB total with 120 GB
				// available gives 380 GB.
				return (ExtensionDriveInfo.TotalSize - ExtensionDriveInfo.AvailableFreeSpace);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DriveInfoExtension"/> class.
		/// </summary>
		public DriveInfoExtension(DriveInfo driveInfo)
		{
			// For the floppy drive, ExtensionDriveInfo stays null, so UsedDiscSpace must not be
			// read on that instance.
			if (ApplicationDriveInfo.Floppy == driveInfo)
				return;
			ExtensionDriveInfo = driveInfo;
		}
	}
}
