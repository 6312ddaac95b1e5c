/*
 * Holds the strings "1" and "0" for true and false in query text; the class is internal, so only
 * this assembly can use them.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries
{
    static class GeneralTableInfos
    {
        internal const string IsTrue = "1";
        internal const string IsFalse = "0";
    }
}
