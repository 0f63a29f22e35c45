/*
 * Lists the fixed categories a logger tags onto every entry it writes.
 */
namespace SELBENOR.Logging
{
    public enum LogCategory
    {
        DataAccess,
        UIInteraction,
        Exception,
        ExecutionFlow
    }
}
