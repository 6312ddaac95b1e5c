// Stand-in for MoonPdfLib (not served by any registry): only the members the catalogue calls.
namespace MoonPdfLib.MuPdf
{
    /// <summary>
    /// A PDF document held in memory, so no file stays locked while it is shown.
    /// </summary>
    public class MemorySource : IPdfSource
    {
        private readonly byte[] _bytes;

        public MemorySource(byte[] bytes)
        {
            _bytes = bytes;
        }
    }
}
