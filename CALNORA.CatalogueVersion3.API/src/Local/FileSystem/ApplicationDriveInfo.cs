/*
 * Answers where the application runs and how much disk space it can use. Most members start from
 * FindApplicationDriveInfo, which turns the application's base directory into a DriveInfo, and
 * then read that drive's type, name or free space. The Windows-drive members use
 * GetCurrentWindowsDrive instead. Every space check keeps the fixed reserve
 * MinimumApplicationSpace on top of the space asked for. The size and search helpers walk folders
 * on disk, and GetAllUSBlDevices stores the drive it leaves out in the static Floppy, which stays
 * set across calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.API.Local.FileSystem
{
    public static class ApplicationDriveInfo
    {
        #region Variables

        private const long MinimumApplicatioNSpaceInByte = 2621440; // 2560 KB

        /// <summary>
        /// Shared by all calls of GetAllUSBlDevices. Once a drive is stored here, no other is
        /// looked for, and this one stays out of every later result until something assigns a new
        /// value through Floppy.
        /// </summary>
        private static DriveInfo _floppy;

        /// <summary>
        /// Wraps the reserve in a FileSize, which the checks read back through SizeInByte. Each
        /// space check adds it to the requested size before comparing with free space.
        /// </summary>
        private static readonly FileSize MinimumApplicationSpace = new FileSize(MinimumApplicatioNSpaceInByte);

        #endregion

        #region Properties

        public static Boolean IsRunningHardDrive
        {
            get
            {
                DriveInfo drive = FindApplicationDriveInfo();

                // Compares the enum's name as text, so this is true only for DriveType.Fixed;
                // Removable, Network and every other type give false.
                return drive.DriveType.ToString().Equals("Fixed");
            }
        }

        public static Boolean IsRunningUSBDrive
        {
            get
            {
                DriveInfo drive = FindApplicationDriveInfo();

                // True only for DriveType.Removable. The two USB size getters use this as their
                // guard.
                return drive.DriveType.ToString().Equals("Removable");
            }
        }

        public static Boolean IsRunApplicationOnWinDrive
        {
            get
            {
                DriveInfo applocationDrive = FindApplicationDriveInfo();
                String windowsDriveName = Path.GetPathRoot(Environment.SystemDirectory);

                // Both sides are drive roots such as "C:\", so a match means the base directory is
                // on the system folder's drive. String.Equals here is ordinal and case-sensitive.
                return applocationDrive.Name.Equals(windowsDriveName);
            }
        }

        public static Boolean IsRunApplicationOnUNCDrive
        {
            get
            {
                // DriveInfo refuses a UNC path, so a start from a share is told by the path itself.
                if (new Uri(AppDomain.CurrentDomain.BaseDirectory).IsUnc)
                    return true;

                DriveInfo applocationDrive = FindApplicationDriveInfo();
                
                // Reached only when the base directory has a drive letter. A letter mapped to a
                // network share therefore counts as UNC, the same as a \\server path.
                if (applocationDrive.DriveType == DriveType.Network)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Settable from outside, so a caller can preset the drive that GetAllUSBlDevices skips.
        /// Setting it to null lets the next call pick one again.
        /// </summary>
        public static DriveInfo Floppy { get { return _floppy; } set { _floppy = value; } }

        #endregion

        #region Methods

        private static DirectoryInfo GetDirectoryInfo(String path)
        {
            return new DirectoryInfo(path);
        }

        
        public static Boolean IsMinimumSpaceAvailable()
        {
            DriveInfo drive = FindApplicationDriveInfo();

            Int64 availableSpace = drive.AvailableFreeSpace;

            // Strictly greater, so free space exactly equal to the reserve gives false.
            return availableSpace > MinimumApplicationSpace.SizeInByte;
        }

        public static Boolean IsEnoughSpace(FileSize fileSize)
        {
            return IsEnoughSpace(fileSize.SizeInByte);
        }

        public static Boolean IsEnoughSpace(Int64 fileSize)
        {
            DriveInfo drive = FindApplicationDriveInfo();

            Int64 availableSpace = drive.AvailableFreeSpace;
            Int64 spaceForPublicationInBytes = fileSize;

            // Example: with 10,000,000 bytes free and a 5,000,000-byte request, 10,000,000 −
            // (2,621,440 + 5,000,000) = 2,378,560, so true. A request of 7,378,560 leaves exactly
            // 0 and gives false.
            Int64 resultForAvailableSpace = availableSpace - (MinimumApplicationSpace.SizeInByte + spaceForPublicationInBytes);

            return resultForAvailableSpace > 0;
        }

        public static Boolean IsEnoughSpace(String onPath, FileSize fileSize)
        {
            String path = onPath;
            string driveLetter = path.Substring(0, 1);

            // Same reserve rule as the other overloads, but the drive is built from onPath instead
            // of the application's base directory.
            DriveInfo drive = new DriveInfo(path);

            Int64 availableSpace = drive.AvailableFreeSpace;
            Int64 spaceForPublicationInBytes = fileSize.SizeInByte;

            Int64 resultForAvailableSpace = availableSpace - (MinimumApplicationSpace.SizeInByte + spaceForPublicationInBytes);

            return resultForAvailableSpace > 0;
        }

        public static Boolean IsEnoughSpaceOnWinDrive(FileSize neededSpace)
        {
            return IsEnoughSpaceOnWinDrive(neededSpace.SizeInByte);
        }

        public static Boolean IsEnoughSpaceOnWinDrive(Int64 neededSpace)
        {
            DriveInfo windowsDrive = GetCurrentWindowsDrive();

            Int64 availableSpace = windowsDrive.AvailableFreeSpace;

            // Same reserve rule as IsEnoughSpace, measured on the system drive instead of the
            // application drive.
            Int64 resultForAvailableSpace = availableSpace - (MinimumApplicationSpace.SizeInByte + neededSpace);
                        
            return resultForAvailableSpace > 0;
        }

        public static Int64 GetMaxWindowsDriveSpaceInByte()
        {
            // Total capacity of the system drive, not its free space.
            return GetCurrentWindowsDrive().TotalSize;
        }

        /// <summary>
        /// The drive Windows runs from. Where there is no Windows system folder (Mono on Linux,
        /// where SystemDirectory is empty) the root of the temp folder's file system stands for it.
        /// </summary>
        public static DriveInfo GetCurrentWindowsDrive()
        {
            String systemDirectory = Environment.SystemDirectory.Length > 0 ? Environment.SystemDirectory : Path.GetTempPath();
            String windowsDrivePath = Path.GetPathRoot(systemDirectory);

            DriveInfo windowsDrive = new DriveInfo(windowsDrivePath);

            return windowsDrive;
        }

        public static Int64 GetCurrentAvailableWinDriveSpaceInByte()
        {
            return GetCurrentWindowsDrive().AvailableFreeSpace;
        }

        public static Int64 GetMaxUSBDriveSpaceInByte()
        {
            // Returns 0 instead of a size when the application drive is not removable; the
            // available-space getter below does the same.
            if (!IsRunningUSBDrive) return 0;
            
            DriveInfo usbDrive = FindApplicationDriveInfo();

            return usbDrive.TotalSize;
        }

        public static Int64 GetCurrentAvailableUSBDriveSpaceInByte()
        {
            if (!IsRunningUSBDrive) return 0;

            DriveInfo usbDrive = FindApplicationDriveInfo();

            return usbDrive.AvailableFreeSpace;
        }

        /// <summary>
        /// Sums the file lengths of currentPath itself and then of every folder beneath it at any
        /// depth, each folder counted once through GetFileSizeFromCurrentPath. A path that does not
        /// exist gives 0 instead of an error. Example: 100 bytes in the root, 50 in a\ and 25 in
        /// a\b\ give 175.
        /// </summary>
        public static Int64 GetDiretorySize(String currentPath)
        {
            Int64 currentSizeInByte = 0;

            String foldername = currentPath;

            if (Directory.Exists(currentPath))
            {
                var SubDirectories = GetDirectoryInfo(currentPath).EnumerateDirectories("*", SearchOption.AllDirectories);

                currentSizeInByte += GetFileSizeFromCurrentPath(currentPath);

                foreach (var SubDirectory in SubDirectories)
                {
                    currentSizeInByte += GetFileSizeFromCurrentPath(SubDirectory.FullName);
                }
            }

            return currentSizeInByte;
        }

        public static Int64 GetFileSizeFromCurrentPath(String currentPath)
        {
            // Counts only the files directly in currentPath, not those in subfolders; an empty
            // folder gives 0.
            DirectoryInfo di = new DirectoryInfo(currentPath);
            var CurrentFiles = di.GetFiles();
            Int64 currentSizeInByte = 0;
            foreach (var file in CurrentFiles)
            {
                currentSizeInByte += file.Length;
            }

            return currentSizeInByte;  
        }

        public static List<DriveInfo> GetAllLocalDevices()
        {
            List<DriveInfo> listWithLocalDeviceNames = new List<DriveInfo>();

            DriveInfo[] drives = DriveInfo.GetDrives();

            foreach (DriveInfo drive in drives) 
            {
                // Keeps every drive that is not CDRom, Network or Unknown, so Fixed, Removable,
                // Ram and NoRootDirectory drives are all returned.
                if (drive.DriveType != DriveType.CDRom
                    && drive.DriveType != DriveType.Network
                    && drive.DriveType != DriveType.Unknown)
                    listWithLocalDeviceNames.Add(drive);
            }

            return listWithLocalDeviceNames;
        }

        public static List<DriveInfo> GetAllUSBlDevices()
        {
            List<DriveInfo> listWithUSBDeviceNames = new List<DriveInfo>();
            
            DriveInfo[] drives = DriveInfo.GetDrives();

            foreach (DriveInfo drive in drives)
            {
                // A drive to skip is chosen only while none is stored. The first removable drive
                // that is not ready becomes Floppy, and so does any drive whose DriveType or
                // IsReady throws.
                if (Floppy == null)
                {
                    try
                    {
                        if (drive.DriveType == DriveType.Removable
                            && !drive.IsReady)
                            Floppy = drive;
                    }
                    catch (Exception)
                    {
                        Floppy = drive;
                    }
                }

                // Skips the stored drive by name, including a drive stored by an earlier call or
                // set from outside.
                if (Floppy != null && Floppy.Name.Equals(drive.Name)) { continue; }

                if (drive.DriveType == DriveType.Removable)
                    listWithUSBDeviceNames.Add(drive);
            }

            return listWithUSBDeviceNames;
        }

        /// <summary>
        /// The drive is taken from the application's base directory. A run from a UNC share has no
        /// drive, and DriveInfo throws for it; IsRunApplicationOnUNCDrive tells that case apart.
        /// </summary>
        public static DriveInfo FindApplicationDriveInfo()
        {
            String applicationPath = AppDomain.CurrentDomain.BaseDirectory;
            String applicationDrivePath = applicationPath;
            string driveLetter = applicationDrivePath.Substring(0, 1);

            DriveInfo applocationDrive = new DriveInfo(applicationPath);

            return applocationDrive;
        }

        public static Boolean IsAnCALNORACatalogueInstalledOnDrive(DriveInfo drive)
        {
            // The application's own drive counts as installed without any search.
            if (ApplicationDriveInfo.FindApplicationDriveInfo().Name.Equals(drive.Name))
                return true;

            String applicationName = Process.GetCurrentProcess().MainModule.ModuleName; 

            // Otherwise the drive is searched from its root for a file with the same name as the
            // running executable, which can visit every readable folder on the drive.
            return IsFileOnPath(drive.Name, applicationName);
        }

        public static Boolean IsAnCALNORACatalogueInstalledonWindowsDrive()
        {
            String applicationFullName = Process.GetCurrentProcess().MainModule.ModuleName;
            String currentApplicationPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\CALNORA Digital Catalogue";

            String fileName = String.Format(@"{0}\{1}", currentApplicationPath, "tempAfterInstallDelete.txt");

            // The marker file gives false even when the folder exists. Only when the marker is
            // absent does the folder's existence give true.
            if (File.Exists(fileName))
                return false;

            if (Directory.Exists(currentApplicationPath))
                return true;

            return false;
        }

        public static Boolean IsFileOnPath(String currentPath, String fileName)
        {
            var SubDirectories = GetDirectoryInfo(currentPath).EnumerateDirectories("*", SearchOption.TopDirectoryOnly);

            // An access-denied folder met while enumerating is skipped, and the search goes on
            // with the remaining folders.
            try
            {
                // Checks the root's own files first, then each top-level folder's tree in turn.
                // The first match ends the search with true, and names must match exactly, case
                // included.
                if (SearchFileOnDirectory(currentPath, fileName)) return true;

                foreach (var SubDirectory in SubDirectories)
                {
                    if (SearchFileInDirectoryTree(SubDirectory, fileName)) return true;
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Folder required Admin access, skip it
            }

            return false;
        }

        /// <summary>
        /// Depth-first: this folder's files first, then each subfolder recursively. If a folder's
        /// subfolders cannot be listed, only that branch gives false, so the caller goes on with
        /// the next sibling.
        /// </summary>
        private static Boolean SearchFileInDirectoryTree(DirectoryInfo directory, String fileName)
        {
            if (SearchFileOnDirectory(directory.FullName, fileName)) return true;

            DirectoryInfo[] subDirectories;
            try
            {
                subDirectories = directory.GetDirectories();
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }

            foreach (var subDirectory in subDirectories)
            {
                if (SearchFileInDirectoryTree(subDirectory, fileName)) return true;
            }

            return false;
        }

        private static Boolean SearchFileOnDirectory(String currentPath, String fileName)
        {
            DirectoryInfo di = new DirectoryInfo(currentPath);

            try
            {
                // A folder whose files cannot be read counts as not containing the file, so the
                // search continues instead of stopping.
                var CurrentFiles = di.GetFiles();

                foreach (var file in CurrentFiles)
                {
                    if (file.Name.Equals(fileName))
                        return true;
                }

                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
        #endregion
    }
}
