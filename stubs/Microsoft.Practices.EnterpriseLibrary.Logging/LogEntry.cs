// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging (not served by any registry):
// only the members CALNORA.CatalogueVersion3.Logging uses.
namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    /// <summary>
    /// One log message.
    /// </summary>
    public class LogEntry
    {
        public string Message { get; set; }
    }
}
