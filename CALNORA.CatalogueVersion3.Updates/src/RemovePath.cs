namespace CALNORA.CatalogueVersion3.Updates
{
    /// <summary>
    /// A file or folder an update package removes.
    /// </summary>
    public class RemovePath
    {
        private string _path;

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
    }
}
