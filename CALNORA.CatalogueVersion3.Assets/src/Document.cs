/*
 * Carries the file data of an asset: ID, download link, name, size, password, format and
 * newer-version flag. Whether it is an image or a publication is decided only by comparing Format
 * with two fixed strings. Clone returns a member-by-member copy.
 */
namespace CALNORA.CatalogueVersion3.Assets
{
    /// <summary>
    /// The downloadable file of an asset.
    /// </summary>
    public class Document
    {
        private const string FormatForImage = "Image";
        /// <summary>
        /// Compared case-sensitively and in full, so "adobe pdf" or "PDF" makes neither
        /// IsAImageDocument nor IsAPublicationDocument true.
        /// </summary>
        private const string FormatForPublication = "Adobe PDF";

        private string _id;
        private string _backlink;
        private string _fileName;
        private FileSize _size;
        private string _password;
        private string _format;
        private bool _isExistNewerVersion;

        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// The download URL of the file.
        /// </summary>
        public string Backlink
        {
            get { return _backlink; }
            set { _backlink = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public FileSize Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// "Image" or "Adobe PDF".
        /// </summary>
        public string Format
        {
            get { return _format; }
            set { _format = value; }
        }

        public bool IsExistNewerVersion
        {
            get { return _isExistNewerVersion; }
            set { _isExistNewerVersion = value; }
        }

        public bool IsAImageDocument
        {
            // Calling Equals on the constant means a null Format yields false instead of throwing.
            get { return FormatForImage.Equals(Format); }
        }

        public bool IsAPublicationDocument
        {
            get { return FormatForPublication.Equals(Format); }
        }

        /// <summary>
        /// ID, Backlink and Format stay null, so a new Document counts as neither an image nor a
        /// publication until Format is set.
        /// </summary>
        public Document()
        {
            FileName = string.Empty;
            Password = string.Empty;
            Size = new FileSize(0);
        }

        /// <summary>
        /// A copy of this document.
        /// </summary>
        public Document Clone()
        {
            // Setting a property on the copy only replaces the copy's field and leaves the
            // original unchanged.
            return (Document)MemberwiseClone();
        }
    }
}
