namespace CALNORA.CatalogueVersion3.SearchApplication
{
    /// <summary>
    /// The fields of a document in the search index. Each document is one asset of the asset
    /// database, found again there by its ID.
    /// </summary>
    public static class IndexFields
    {
        /// <summary>
        /// The asset ID (Asset.ID).
        /// </summary>
        public const string ID = "id";

        /// <summary>
        /// The kind of asset: AssetTypePublication or AssetTypeImage.
        /// </summary>
        public const string AssetType = "assettype";

        public const string AssetTypePublication = "publication";
        public const string AssetTypeImage = "image";

        public const string Title = "title";
        public const string Description = "description";
        public const string PublicationNumber = "publicationnumber";

        /// <summary>
        /// The two-letter language of a publication, e.g. "de".
        /// </summary>
        public const string Language = "lang";

        public const string PublicationType = "publicationtype";
        public const string LubricationSystem = "lubricationsystem";
        public const string SystemComponent = "systemcomponent";
        public const string Industry = "industry";

        /// <summary>
        /// The fields a search text is looked for in, with their weights (Solr's qf).
        /// </summary>
        public const string TextFields = "title^2 description publicationnumber";
    }
}
