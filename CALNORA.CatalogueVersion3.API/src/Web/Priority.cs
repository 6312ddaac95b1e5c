namespace CALNORA.CatalogueVersion3.API.Web
{
    /// <summary>
    /// The order of the download packages: the list is sorted ascending, so Instand comes first.
    /// </summary>
    public enum Priority
    {
        Instand = 0,
        Normal = 1
    }
}
