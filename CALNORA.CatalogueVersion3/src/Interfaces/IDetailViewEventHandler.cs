namespace CALNORA.CatalogueVersion3.Interfaces
{
    /// <summary>
    /// Static holder for the delegate type only, so a detail view's selection event can be named as
    /// IDetailViewEventHandler.DetailViewSelectionChanged; newState tells whether an item is
    /// selected.
    /// </summary>
    public static class IDetailViewEventHandler
    {
        public delegate void DetailViewSelectionChanged(bool newState);
    }
}
