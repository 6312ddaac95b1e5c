using System.Collections.Generic;

namespace CALNORA.CatalogueVersion3.Updates
{
    /// <summary>
    /// The list of application updates on the download server, read with the XmlSerializer:
    /// <code>
    /// &lt;CatalogueUpdateList&gt;
    ///   &lt;TotalTimeOutInMilliseconds&gt;600000&lt;/TotalTimeOutInMilliseconds&gt;
    ///   &lt;Updates&gt;&lt;UpdatePackage&gt;...&lt;/UpdatePackage&gt;&lt;/Updates&gt;
    /// &lt;/CatalogueUpdateList&gt;
    /// </code>
    /// </summary>
    public class CatalogueUpdateList
    {
        private List<UpdatePackage> _updates;
        private int _totalTimeOutInMilliseconds;

        public List<UpdatePackage> Updates
        {
            get
            {
                return _updates;
            }

            set
            {
                _updates = value;
            }
        }

        /// <summary>
        /// How long the updater may take to download all files, in milliseconds.
        /// </summary>
        public int TotalTimeOutInMilliseconds
        {
            get
            {
                return _totalTimeOutInMilliseconds;
            }

            set
            {
                _totalTimeOutInMilliseconds = value;
            }
        }

        /// <summary>
        /// Starts with no updates.
        /// </summary>
        public CatalogueUpdateList()
        {
            Updates = new List<UpdatePackage>();
        }

        /// <summary>
        /// The highest version of all packages but the full updates, which the updater leaves out
        /// too; 0.0.0 when there are none.
        /// </summary>
        public CatalogueVersion GetNewestVersion()
        {
            CatalogueVersion newestVersion = new CatalogueVersion(0, 0, 0);

            foreach (UpdatePackage updatePackage in Updates)
            {
                if (!updatePackage.IsFullUpdate && updatePackage.Version > newestVersion)
                    newestVersion = updatePackage.Version;
            }

            return newestVersion;
        }
    }
}
