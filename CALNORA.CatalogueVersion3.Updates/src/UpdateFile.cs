using System.Xml.Serialization;

namespace CALNORA.CatalogueVersion3.Updates
{
    /// <summary>
    /// A zip file of an update package: where it is downloaded from and to, its checksum and
    /// where it is unzipped.
    /// </summary>
    public class UpdateFile
    {
        private string _guid;
        private string _fileName;
        private string _assignedFile;
        private string _source;
        private string _downloadDestination;
        private string _unzipDestination;
        private string _md5CheckSum;
        private CatalogueVersion _fileVersion;
        private BackupConfiguration _backupConfiguration;

        /// <summary>
        /// Names the downloaded file, "&lt;GUID&gt;.zip", when no download destination is given.
        /// </summary>
        public string GUID
        {
            get
            {
                return _guid;
            }

            set
            {
                _guid = value;
            }
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }

            set
            {
                _fileName = value;
            }
        }

        /// <summary>
        /// What the file replaces; with the unzip destination it tells files of different
        /// packages apart, and of equal ones only the newest is installed.
        /// </summary>
        public string AssignedFile
        {
            get
            {
                return _assignedFile;
            }

            set
            {
                _assignedFile = value;
            }
        }

        /// <summary>
        /// The URL to download from.
        /// </summary>
        public string Source
        {
            get
            {
                return _source;
            }

            set
            {
                _source = value;
            }
        }

        /// <summary>
        /// The local path to download to; "" lets the updater choose one.
        /// </summary>
        public string DownloadDestination
        {
            get
            {
                return _downloadDestination;
            }

            set
            {
                _downloadDestination = value;
            }
        }

        /// <summary>
        /// The folder to unzip into, relative to the install folder, e.g. "\data\application\bin".
        /// </summary>
        public string UnzipDestination
        {
            get
            {
                return _unzipDestination;
            }

            set
            {
                _unzipDestination = value;
            }
        }

        /// <summary>
        /// The MD5 of the file as lowercase hex.
        /// </summary>
        public string Md5CheckSum
        {
            get
            {
                return _md5CheckSum;
            }

            set
            {
                _md5CheckSum = value;
            }
        }

        /// <summary>
        /// The version of the package holding the file; not in the XML, it is set by
        /// <see cref="UpdatePackage.RefreshFileVersion"/>.
        /// </summary>
        [XmlIgnore]
        public CatalogueVersion FileVersion
        {
            get
            {
                return _fileVersion;
            }

            set
            {
                _fileVersion = value;
            }
        }

        public BackupConfiguration BackupConfiguration
        {
            get
            {
                return _backupConfiguration;
            }

            set
            {
                _backupConfiguration = value;
            }
        }

        /// <summary>
        /// Starts with an empty download destination, so that the updater chooses one.
        /// </summary>
        public UpdateFile()
        {
            DownloadDestination = "";
        }
    }
}
