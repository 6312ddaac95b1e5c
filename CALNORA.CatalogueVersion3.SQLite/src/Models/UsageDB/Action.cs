/*
 * Enumerates user actions with explicit values 1 to 10, so zero matches no named member.
 */
namespace CALNORA.CatalogueVersion3.SQLite.Models.UsageDB
{
    public enum Action
    {
        Internal = 1,
        External = 2,
        Mail = 3,
        Print = 4,
        Add = 5,
        Create = 6,
        Copy = 7,
        Edit = 8,
        Delete = 9,
        Apply = 10
    }
}
