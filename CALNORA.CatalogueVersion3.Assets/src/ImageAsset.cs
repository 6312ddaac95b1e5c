namespace CALNORA.CatalogueVersion3.Assets
{
    /// <summary>
    /// A picture of the catalogue.
    /// </summary>
    public class ImageAsset : Asset
    {
    }
}
