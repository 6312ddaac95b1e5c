namespace CALNORA.CatalogueVersion3.API.Web
{
    /// <summary>
    /// What a download package belongs to.
    /// </summary>
    public enum PackageTag
    {
        ApplicationUpdate,
        SolrIndex,
        Image,
        Publication,
        Collection
    }
}
