// Stand-in for MoonPdfLib (not served by any registry): only the members the catalogue calls.
namespace MoonPdfLib
{
    /// <summary>
    /// How the panel lays out the pages: one page, or two pages side by side as in a book.
    /// </summary>
    public enum ViewType
    {
        SinglePage,
        BookView
    }
}
