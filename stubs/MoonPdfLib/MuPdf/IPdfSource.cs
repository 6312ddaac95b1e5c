// Stand-in for MoonPdfLib (not served by any registry): only the members the catalogue calls.
namespace MoonPdfLib.MuPdf
{
    /// <summary>
    /// A PDF document the panel opens.
    /// </summary>
    public interface IPdfSource
    {
    }
}
