/*
 * Lists the severity levels, which map one-to-one onto log4net levels.
 */
namespace SELBENOR.Logging
{
    public enum LogLevel
    {
        Debug,
        Info,
        Warning,
        Error,
        Fatal
    }
}
