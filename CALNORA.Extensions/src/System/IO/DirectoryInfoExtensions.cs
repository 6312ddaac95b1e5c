/*
 * Recursively deletes a directory tree and sums the byte length of every file beneath a directory.
 */
using System.Linq;

namespace System.IO
{
    public static class DirectoryInfoExtensions
    {
        public static void DeleteIncludeContent(this DirectoryInfo directory) {
            foreach (var fi in directory.GetFiles()) {
                if (fi.Exists) fi.Delete();
            }
            foreach (var dir in directory.GetDirectories()) {
                DeleteIncludeContent(dir);
                // The recursive call already deleted dir, so Refresh reloads its cached state and
                // Exists is false, skipping a second Delete.
                dir.Refresh();
                if (dir.Exists) dir.Delete();
            }
            directory.Delete();
        }

        public static long GetDirectorySize(this DirectoryInfo directory) {
            var size = (long)0;
            if (directory.Exists) { 
                // A missing directory yields 0; otherwise files in all nested subdirectories are
                // summed.
                size = directory.EnumerateFiles("*.*", SearchOption.AllDirectories).Sum(fi => fi.Length);
            }
            return size;
        }
    }
}
