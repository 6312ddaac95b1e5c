/*
 * Removes a directory tree depth first and measures the total size of its files. Files are deleted
 * first, then each subdirectory recursively, and the directory itself last, because a
 * non-recursive Delete needs the directory to be empty.
 */
namespace CALNORA.Extensions.System.IO
{
    using global::System.IO;
    using global::System.Linq;

    public static class DirectoryInfoExtensions
    {
        public static void DeleteIncludeContent(this DirectoryInfo directory)
        {
            foreach (FileInfo file in directory.GetFiles())
            {
                if (file.Exists)
                {
                    file.Delete(); 
                }
            }

            foreach (DirectoryInfo subDirectory in directory.GetDirectories())
            {
                DeleteIncludeContent(subDirectory);
                // DirectoryInfo caches its state, so Refresh is needed to see that the recursive
                // call has already removed the subdirectory. Without it, Delete would be attempted
                // on a path that no longer exists.
                subDirectory.Refresh();
                if (subDirectory.Exists)
                {
                    subDirectory.Delete(); 
                }
            }

            directory.Delete();
        }

        /// <summary>
        /// Returns the sum in bytes of every file in the whole tree, or 0 when the directory does
        /// not exist.
        /// </summary>
        public static long GetDirectorySize(this DirectoryInfo directory)
        {
            long result = 0;

            if (directory.Exists)
            {
                result = directory.EnumerateFiles("*.*", SearchOption.AllDirectories).Sum(fi => fi.Length);
            }

            return result;
        }
    }
}
