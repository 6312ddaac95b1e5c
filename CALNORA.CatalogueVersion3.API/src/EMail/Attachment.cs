/*
 * Holds only a file path; EMailAPI reads that file when it builds the message and leaves it out
 * when it does not exist.
 */
namespace CALNORA.CatalogueVersion3.API.EMail
{
    /// <summary>
    /// A file a mail carries.
    /// </summary>
    public class Attachment
    {
        private string _filePath;

        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        public Attachment(string filePath)
        {
            FilePath = filePath;
        }
    }
}
