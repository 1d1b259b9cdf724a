/*
 * Orders log severities from None up to All; LogManager filters messages by comparing these
 * values.
 */
namespace Valvaren.Hmi.Modules.PerfCollector
{
    public enum Level
    {
        None,
        Fatal,
        Error,
        Warn,
        Info,
        Debug,
        All
    }
}
