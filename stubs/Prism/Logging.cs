// A stand-in for Prism 5's Logging, which the package registry does not serve.
// Only the members that this program calls are here.
namespace Microsoft.Practices.Prism.Logging
{
    /// <summary>
    /// The kind of a log entry.
    /// </summary>
    public enum Category
    {
        Debug,
        Exception,
        Info,
        Warn
    }

    /// <summary>
    /// The priority of a log entry.
    /// </summary>
    public enum Priority
    {
        None,
        High,
        Medium,
        Low
    }

    /// <summary>
    /// The logger that the program hands to its parts.
    /// </summary>
    public interface ILoggerFacade
    {
        /// <summary>
        /// Writes a message of a category and a priority.
        /// </summary>
        void Log(string message, Category category, Priority priority);
    }
}
