/*
 * Static helpers that pack a folder or a single file into a zip, unpack a zip into a folder, and
 * test whether a zip opens. The public methods check for their input first and pass the work to
 * Try methods, which catch every exception, log it and return false. Log zipping goes through a
 * temporary copy folder that is created, zipped and deleted in one call.
 */
using log4net;
using CALNORA.CatalogueVersion3.API.Local;
using System;
using System.IO;
using System.IO.Compression;

namespace CALNORA.CatalogueVersion3.API.Zip
{
    public static class CatalogueZipAPI
    {
        private static readonly ILog Log = LogManager.GetLogger("CatalogueZipAPI");

        /// <summary>
        /// Copies only the top-level files of zipFolder into the temporary copy folder, zips that
        /// copy, then deletes it recursively. Exceptions from copying or deleting are not caught
        /// here and reach the caller.
        /// </summary>
        public static bool CreateLogZipFile(string zipFolder, string destinationFile)
        {
            bool result = false;
            CreateTemporaryZipFolder(zipFolder);
            result = CreateZipFile(LocalDirectories.Folder_LocalTemp_LogfilesCopy_AbsolutPath, destinationFile);
            Directory.Delete(LocalDirectories.Folder_LocalTemp_LogfilesCopy_AbsolutPath, true);
            return result;
        }

        public static bool CreateZipFile(string path, string destinationFile)
        {
            return TryToCreateZipFile(path, destinationFile);
        }

        public static bool UnzipFile(string zipFile, string destinationFolder)
        {
            bool success = false;
            if (!File.Exists(zipFile)) return success;

            // Created before extraction, so the folder exists even when extraction then fails.
            Directory.CreateDirectory(destinationFolder);
            success = TryToUnzipZipFile(zipFile, destinationFolder);
            return success;
        }

        public static bool CheckZipFile(string zipFile)
        {
            bool success = false;
            if (File.Exists(zipFile))
            {
                success = TryToOpenZipFile(zipFile);
            }
            return success;
        }

        private static void CreateTemporaryZipFolder(string zipFolder)
        {
            Directory.CreateDirectory(LocalDirectories.Folder_LocalTemp_LogfilesCopy_AbsolutPath);
            DirectoryInfo directory = new DirectoryInfo(zipFolder);
            foreach (FileInfo file in directory.GetFiles())
            {
                string tempPath = Path.Combine(LocalDirectories.Folder_LocalTemp_LogfilesCopy_AbsolutPath, file.Name);
                // Overwriting replaces any same-named file already in the temporary folder instead
                // of throwing.
                file.CopyTo(tempPath, true);
            }
        }

        private static bool TryToCreateZipFile(string path, string destinationFile)
        {
            bool success = false;
            try
            {
                bool? isDirectory = IsDirectory(path);
                // A path that is neither a folder nor a file becomes a FileNotFoundException,
                // which the catch below logs and turns into false.
                if (isDirectory == null) throw new FileNotFoundException();

                // ZipFile.CreateFromDirectory and ZipArchiveMode.Create do not replace an existing
                // file, so any old archive is removed first.
                if (File.Exists(destinationFile)) File.Delete(destinationFile);

                if (isDirectory == true)
                {
                    ZipFile.CreateFromDirectory(path, destinationFile);
                }
                else
                {
                    // A single file becomes an archive with one entry named after the file,
                    // without its folders. Disposing the archive writes its central directory.
                    ZipArchive archive = ZipFile.Open(destinationFile, ZipArchiveMode.Create);
                    archive.CreateEntryFromFile(path, Path.GetFileName(path), CompressionLevel.Optimal);
                    archive.Dispose();
                }
                success = File.Exists(destinationFile);
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Unable to create zip file for directory '{0}' due to: {1}", path, e.Message), e);
            }
            return success;
        }

        private static bool TryToUnzipZipFile(string zipFile, string destinationFolder)
        {
            bool success = false;
            try
            {
                // The root ends with a separator so that the prefix test below cannot accept a
                // sibling folder: against the root C:\out\, an entry that resolves to
                // C:\out2\a.txt fails, though it would pass against C:\out.
                string destinationRoot = Path.GetFullPath(destinationFolder);
                if (!destinationRoot.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                    destinationRoot += Path.DirectorySeparatorChar;

                using (ZipArchive archive = ZipFile.OpenRead(zipFile))
                {
                    // Extract each file into the destination with respective sub-folders
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // Combining and normalising resolves '..' segments, so an entry named
                        // ..\x.txt lands outside the root and throws. Entries extracted before it
                        // stay on disk, and the method returns false.
                        string fullZipToPath = Path.GetFullPath(Path.Combine(destinationRoot, entry.FullName));
                        if (!fullZipToPath.StartsWith(destinationRoot, StringComparison.OrdinalIgnoreCase))
                            throw new InvalidDataException(string.Format("Zip entry '{0}' lies outside of the destination folder", entry.FullName));
                        string destinationFile = Path.GetFileName(fullZipToPath);
                        string destinationDirectory = Path.GetDirectoryName(fullZipToPath);

                        if (!Directory.Exists(destinationDirectory)) Directory.CreateDirectory(destinationDirectory);
                        // An entry whose name ends in a separator is a folder: its file name is
                        // empty, so only the directory is created. Existing files are overwritten.
                        if (!string.IsNullOrEmpty(destinationFile))
                        {
                            entry.ExtractToFile(fullZipToPath, true);
                        }
                    }
                }
                success = true;
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Unable to extract zip file into directory '{0}' due to: {1}", destinationFolder, e.Message), e);
            }
            return success;
        }

        private static bool TryToOpenZipFile(string zipFile)
        {
            bool success = false;
            try
            {
                success = IsZipFileReadable(zipFile);
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Unable to open zip file '{0}' due to: {1}", zipFile, e.Message), e);
            }
            return success;
        }

        private static bool IsZipFileReadable(string zipFile)
        {
            bool success = false;
            // Opening in Read mode reads the archive's central directory, so a file that is not a
            // zip throws; the entries' contents are not checked.
            using (ZipArchive archive = ZipFile.Open(zipFile, ZipArchiveMode.Read))
            {
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Check if the given path is constructed normally. Null is returned if the path is neither a directory nor a file
        /// </summary>
        /// <param name="path">File or Directory Path</param>
        /// <returns>
        /// If path describes a Folder, true is returned and<br></br>
        /// if path describes a File, false is returned.<br></br>
        /// null is returned if the given path neither describes a Folder nor a File
        /// </returns>
        private static bool? IsDirectory(string path)
        {
            if (Directory.Exists(path)) return true;
            else if (File.Exists(path)) return false;
            else return null;
        }
    }
}
