/*
 * Severity levels in rising order, from Trace as 0 to Fatal as 5.
 */
namespace TORMETO.Model.Shared.Logging
{
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
    }
}
