/*
 * Declares an empty public class with no members or behaviour.
 */
namespace SELBENOR.Logging
{
    public class LoggingPlaceholder
    {
    }
}
