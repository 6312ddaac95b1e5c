namespace CALNORA.CatalogueVersion3.SearchApplication
{
    /// <summary>
    /// The search of the image area: the search words and the three filters of the image filter,
    /// which the publication search has too (SearchBuilder).
    /// </summary>
    public class ImageSearchBuilder : SearchBuilder
    {
        protected override string AssetType
        {
            get { return IndexFields.AssetTypeImage; }
        }
    }
}
