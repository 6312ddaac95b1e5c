namespace CALNORA.CatalogueVersion3.SearchApplication.Filter
{
    /// <summary>
    /// A lubrication system of the filter lists.
    /// </summary>
    public class LubricationSystemFacetEntry : FacetEntry
    {
        public override string FieldName
        {
            get { return IndexFields.LubricationSystem; }
        }
    }
}
