/*
 * Describes one file the application expects on disk: a display name, its path, whether its
 * absence is critical, whether it can be recovered and from which source path. Every property
 * except IsFileExisting is a plain get/set pair over a private field. IsFileExisting stores
 * nothing and queries the file system on every read, so its answer can change between reads as
 * files are created or deleted.
 */
namespace CALNORA.CatalogueVersion3.API.Local.Requirements
{
    public class RequiredDocument
    {
        private string _name;
        private string _filePath;
        private bool _isCritical;
        private bool _isRecoveryPossible;
        private string _fileRecoverySourcePath;

        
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
        public string FilePath
        {
            get
            {
                return _filePath;
            }

            set
            {
                _filePath = value;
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

        public bool IsFileExisting
        {
            get
            {
                // File.Exists returns false instead of throwing for a null, empty or malformed
                // path, for a directory at that path, or for a file the caller cannot access, so
                // false does not always mean the file is absent.
                return System.IO.File.Exists(FilePath);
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

        public string FileRecoverySourcePath
        {
            get
            {
                return _fileRecoverySourcePath;
            }

            set
            {
                _fileRecoverySourcePath = value;
            }
        }

        /// <summary>
        /// Values are stored unchecked; IsRecoveryPossible can be true even while
        /// FileRecoverySourcePath is still unset.
        /// </summary>
        public RequiredDocument(string name, string filepath, bool isCritical, bool isRecoveryPossible)
        {
            Name = name;
            FilePath = filepath;
            IsCritical = isCritical;
            IsRecoveryPossible = isRecoveryPossible;
        }

        /// <summary>
        /// IsCritical stays false with this overload. Neither constructor sets
        /// FileRecoverySourcePath, so it stays null until assigned.
        /// </summary>
        public RequiredDocument(string name, string filepath, bool isRecoveryPossible)
        {
            Name = name;
            FilePath = filepath;
            IsRecoveryPossible = isRecoveryPossible;
        }
    }
}
