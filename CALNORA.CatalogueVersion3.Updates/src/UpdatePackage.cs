using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace CALNORA.CatalogueVersion3.Updates
{
    /// <summary>
    /// One version of the application in the update list, with the files it installs.
    /// In the XML the version is the text "3.1.0" in VersionNumber:
    /// <code>
    /// &lt;UpdatePackage&gt;
    ///   &lt;VersionNumber&gt;3.1.0&lt;/VersionNumber&gt;
    ///   &lt;IsFullUpdate&gt;false&lt;/IsFullUpdate&gt;
    ///   &lt;IsMigrationUpdate&gt;false&lt;/IsMigrationUpdate&gt;
    ///   &lt;MigrationApplication&gt;&lt;Path /&gt;&lt;/MigrationApplication&gt;
    ///   &lt;RemovePathes&gt;&lt;RemovePath&gt;&lt;Path&gt;\Read me.txt&lt;/Path&gt;&lt;/RemovePath&gt;&lt;/RemovePathes&gt;
    ///   &lt;UpdateFiles&gt;&lt;UpdateFile&gt;...&lt;/UpdateFile&gt;&lt;/UpdateFiles&gt;
    /// &lt;/UpdatePackage&gt;
    /// </code>
    /// </summary>
    public class UpdatePackage
    {
        private string _versionNumber;
        private CatalogueVersion _version;
        private List<UpdateFile> _updateFiles;
        private List<RemovePath> _removePathes;
        private bool _isFullUpdate;
        private bool _isMigrationUpdate;
        private MigrationApplication _migrationApplication;

        /// <summary>
        /// The version as text "major.minor.patch"; setting it sets <see cref="Version"/>.
        /// </summary>
        public string VersionNumber
        {
            get
            {
                return _versionNumber;
            }

            set
            {
                _versionNumber = value;
                _version = ToCatalogueVersion(value);
            }
        }

        /// <summary>
        /// The version read from <see cref="VersionNumber"/>.
        /// </summary>
        [XmlIgnore]
        public CatalogueVersion Version
        {
            get
            {
                return _version;
            }
        }

        public List<UpdateFile> UpdateFiles
        {
            get
            {
                return _updateFiles;
            }

            set
            {
                _updateFiles = value;
            }
        }

        /// <summary>
        /// Files and folders the package removes.
        /// </summary>
        public List<RemovePath> RemovePathes
        {
            get
            {
                return _removePathes;
            }

            set
            {
                _removePathes = value;
            }
        }

        /// <summary>
        /// A full update installs the whole application; it is only used to upgrade from an
        /// older catalogue.
        /// </summary>
        public bool IsFullUpdate
        {
            get
            {
                return _isFullUpdate;
            }

            set
            {
                _isFullUpdate = value;
            }
        }

        /// <summary>
        /// A migration update is installed on its own, after the older updates, and runs the
        /// <see cref="MigrationApplication"/>.
        /// </summary>
        public bool IsMigrationUpdate
        {
            get
            {
                return _isMigrationUpdate;
            }

            set
            {
                _isMigrationUpdate = value;
            }
        }

        public MigrationApplication MigrationApplication
        {
            get
            {
                return _migrationApplication;
            }

            set
            {
                _migrationApplication = value;
            }
        }

        /// <summary>
        /// Starts with no files, nothing to remove and no migration program.
        /// </summary>
        public UpdatePackage()
        {
            UpdateFiles = new List<UpdateFile>();
            RemovePathes = new List<RemovePath>();
            MigrationApplication = new MigrationApplication();
        }

        /// <summary>
        /// Gives each update file the version of this package.
        /// </summary>
        public void RefreshFileVersion()
        {
            foreach (UpdateFile updateFile in UpdateFiles)
            {
                updateFile.FileVersion = Version;
            }
        }

        private static CatalogueVersion ToCatalogueVersion(string versionNumber)
        {
            string[] parts = versionNumber.Split('.');
            return new CatalogueVersion(
                int.Parse(parts[0], CultureInfo.InvariantCulture),
                int.Parse(parts[1], CultureInfo.InvariantCulture),
                int.Parse(parts[2], CultureInfo.InvariantCulture));
        }
    }
}
