/*
 * Enumerates four feature kinds with explicit values 1 to 4, so zero matches none.
 */
namespace CALNORA.CatalogueVersion3.SQLite.Models.UsageDB
{
    public enum FeatureType
    {
        Publication = 1,
        Image = 2,
        Collection = 3,
        Converter = 4
    }
}
