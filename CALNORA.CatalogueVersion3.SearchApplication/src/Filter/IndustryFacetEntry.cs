namespace CALNORA.CatalogueVersion3.SearchApplication.Filter
{
    /// <summary>
    /// An industry of the filter lists.
    /// </summary>
    public class IndustryFacetEntry : FacetEntry
    {
        public override string FieldName
        {
            get { return IndexFields.Industry; }
        }
    }
}
