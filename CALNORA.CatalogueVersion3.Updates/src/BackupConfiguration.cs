namespace CALNORA.CatalogueVersion3.Updates
{
    /// <summary>
    /// What the updater backs up before an update file is installed.
    /// </summary>
    public class BackupConfiguration
    {
        private string _guid;
        private string _backupSource;

        /// <summary>
        /// Names the backup file, "&lt;GUID&gt;.bac".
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

        /// <summary>
        /// The file or folder to back up, relative to the install folder, e.g. "\data\application\bin".
        /// </summary>
        public string BackupSource
        {
            get
            {
                return _backupSource;
            }

            set
            {
                _backupSource = value;
            }
        }
    }
}
