namespace CALNORA.CatalogueVersion3.SearchApplication.Filter
{
    /// <summary>
    /// A publication type of the filter lists.
    /// </summary>
    public class PublicationTypeFacetEntry : FacetEntry
    {
        public override string FieldName
        {
            get { return IndexFields.PublicationType; }
        }
    }
}
