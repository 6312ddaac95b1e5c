/*
 * Describes one directory the application expects: a display name, its path, whether its absence
 * is critical and whether it can be recovered. Unlike RequiredDocument it has no recovery source
 * path, so any recovery location must be known elsewhere. IsDirectoryExisting stores nothing and
 * re-checks the file system on each read.
 */
namespace CALNORA.CatalogueVersion3.API.Local.Requirements
{
    public class RequiredFolder
    {
        private string _name;
        private string _directoryPath;
        private bool _isCritical;
        private bool _isRecoveryPossible;








        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }
        public string DirectoryPath
        {
            get
            {
                return _directoryPath;
            }

            set
            {
                _directoryPath = value;
            }
        }
        public bool IsCritical
        {
            get
            {
                return _isCritical;
            }

            set
            {
                _isCritical = value;
            }
        }

        public bool IsDirectoryExisting
        {
            get
            {
                // Directory.Exists returns false rather than throwing for a null, empty or invalid
                // path, or when the caller lacks permission, so false can also mean the path is
                // unusable.
                return System.IO.Directory.Exists(DirectoryPath);
            }
        }

        public bool IsRecoveryPossible
        {
            get
            {
                return _isRecoveryPossible;
            }

            set
            {
                _isRecoveryPossible = value;
            }
        }

        /// <summary>
        /// Values are stored unchecked; a null or empty directorypath is accepted and only shows up
        /// as IsDirectoryExisting being false.
        /// </summary>
        public RequiredFolder(string name, string directorypath, bool isCritical, bool isRecoveryPossible)
        {
            Name = name;
            DirectoryPath = directorypath;
            IsCritical = isCritical;
            IsRecoveryPossible = isRecoveryPossible;
        }

        /// <summary>
        /// IsCritical stays false with this overload.
        /// </summary>
        public RequiredFolder(string name, string directorypath, bool isRecoveryPossible)
        {
            Name = name;
            DirectoryPath = directorypath;
            IsRecoveryPossible = isRecoveryPossible;
        }


    }
}
