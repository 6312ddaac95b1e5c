/*
 * Severity levels that Logger.log writes by name into each message.
 */
namespace CALNORA.CatalogueVersion3.Logging
{
    public enum LogLevel
    {
        INFO,
        WARNING,
        ERROR,
        DEBUG
    };
}
