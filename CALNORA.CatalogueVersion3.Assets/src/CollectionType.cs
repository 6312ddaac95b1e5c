namespace CALNORA.CatalogueVersion3.Assets
{
    /// <summary>
    /// The kind of a collection, stored by name in the asset database.
    /// </summary>
    public enum CollectionType
    {
        All,
        PublicationCollection,
        ImageCollection,
        MixedCollection
    }
}
