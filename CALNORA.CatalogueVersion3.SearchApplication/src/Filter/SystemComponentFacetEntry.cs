namespace CALNORA.CatalogueVersion3.SearchApplication.Filter
{
    /// <summary>
    /// A system component of the filter lists.
    /// </summary>
    public class SystemComponentFacetEntry : FacetEntry
    {
        public override string FieldName
        {
            get { return IndexFields.SystemComponent; }
        }
    }
}
