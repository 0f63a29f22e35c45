/*
 * Creates Logger instances through static methods, choosing the log4net logger by type, generic
 * type argument, name or the call stack; GetLoggerFacade returns the same class typed as Prism's
 * ILoggerFacade.
 */
using System;
using Microsoft.Practices.Prism.Logging;

namespace SELBENOR.Logging
{
    public static class LoggerFactory
    {
        public static ILogger GetLogger( LogCategory category, Type declaringType )
        {
            return new Logger(category, declaringType);
        }

        /// <summary>
        /// The stack-resolved logger is named after the class that called this method, since that
        /// class sits three frames above the lookup.
        /// </summary>
        public static ILogger GetLogger(LogCategory category)
        {
            return new Logger(category);
        }

        public static ILogger GetLogger<T>(LogCategory category)
        {
            return new Logger(category, typeof(T));
        }

        public static ILogger GetLogger( LogCategory category, string loggerName)
        {
            return new Logger( category, loggerName);
        }

        public static ILoggerFacade GetLoggerFacade( LogCategory category, Type type )
        {
            return new Logger(category, type);
        }
    }
}
