/*
 * Adds four text properties of a publication to Asset, each a private field behind a getter and
 * setter that store any value unchecked, null included.
 */
namespace CALNORA.CatalogueVersion3.Assets
{
    /// <summary>
    /// A publication (PDF) of the catalogue.
    /// </summary>
    public class PublicationAsset : Asset
    {
        /// <summary>
        /// Nothing in this class sets these fields, so each stays null until a caller sets its
        /// property.
        /// </summary>
        private string _publicationTyp;
        private string _publicationNumber;
        private string _publicationID;
        private string _language;

        public string PublicationTyp
        {
            get { return _publicationTyp; }
            set { _publicationTyp = value; }
        }

        public string PublicationNumber
        {
            get { return _publicationNumber; }
            set { _publicationNumber = value; }
        }

        public string PublicationID
        {
            get { return _publicationID; }
            set { _publicationID = value; }
        }

        public string Language
        {
            get { return _language; }
            set { _language = value; }
        }
    }
}
