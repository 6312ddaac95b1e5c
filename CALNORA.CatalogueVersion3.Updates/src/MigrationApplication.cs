namespace CALNORA.CatalogueVersion3.Updates
{
    /// <summary>
    /// A program the updater runs after installing a migration update.
    /// </summary>
    public class MigrationApplication
    {
        private string _path;
        private string _arguments;
        private bool _isShowErrorDialog;
        private int _timeOut;

        public string Path
        {
            get
            {
                return _path;
            }

            set
            {
                _path = value;
            }
        }

        public string Arguments
        {
            get
            {
                return _arguments;
            }

            set
            {
                _arguments = value;
            }
        }

        public bool IsShowErrorDialog
        {
            get
            {
                return _isShowErrorDialog;
            }

            set
            {
                _isShowErrorDialog = value;
            }
        }

        /// <summary>
        /// How long the updater waits for the program to exit, in milliseconds.
        /// </summary>
        public int TimeOut
        {
            get
            {
                return _timeOut;
            }

            set
            {
                _timeOut = value;
            }
        }

        /// <summary>
        /// True when no program is given, so there is nothing to run.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(Path);
            }
        }
    }
}
