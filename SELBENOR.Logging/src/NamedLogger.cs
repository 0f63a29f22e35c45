/*
 * Creates a log4net logger by name at run time, setting its level from a level name and attaching
 * a rolling file appender, then wraps it in a Logger. Creation runs under a static lock, and the
 * appender is added only if the logger does not already hold one with the same generated name, so
 * repeated calls for one name keep a single appender.
 */
using System;
using System.Linq;
using log4net;
using Microsoft.Practices.Prism.Logging;

namespace SELBENOR.Logging
{
    // Created to provide runtime creation of a named logger
    // after configuration data is available

    public class NamedLogger
    {
        // this static locking object is declared
        // as a 'readonly' data member.
        private static readonly object LoggerCreationLock = new Object();

        public static ILogger CreateNamedLogger(LogCategory category, string loggerName, string level)
        {
            lock (LoggerCreationLock)
            {
                // Level and appender are set on the named log4net logger before the wrapper looks
                // up that same name, so the returned Logger uses them at once.
                SetLevel(loggerName, level);
                AddAppender(loggerName, CreateFileAppender(loggerName));
                return LoggerFactory.GetLogger(category, loggerName);
            }
        }

        private static void SetLevel(string loggerName, string level)
        {
            // The appenders of an ILog are not accessible through the interface,
            // so the ILog's logger is down-cast to its actual type
            var namedLogger = (log4net.Repository.Hierarchy.Logger) LogManager.GetLogger(loggerName).Logger;
            // The level string is resolved by name through the hierarchy's level map, e.g. "DEBUG"
            // or "INFO".
            namedLogger.Level = namedLogger.Hierarchy.LevelMap[level];
        }

        private static void AddAppender(string loggerName, log4net.Appender.IAppender appender)
        {
            var namedLogger = (log4net.Repository.Hierarchy.Logger) LogManager.GetLogger(loggerName).Logger;

            // Appender names are "appender" + loggerName, so this check keeps a second file
            // appender off the same logger.
            if (namedLogger.GetAppender(appender.Name) == null)
            {
                namedLogger.AddAppender(appender);
            }
        }

        private static log4net.Appender.IAppender CreateFileAppender(string loggerName)
        {
            // The file goes into the first configured file appender directory, or the fixed
            // fallback folder, and is named after the logger; with StaticLogFileName off the date
            // pattern is appended, so "Sync" writes to "Sync.<yyyyMMdd>.txt". Composite rolling
            // starts a new file per day and at 5MB, MaxSizeRollBackups -1 keeps every backup, and
            // MinimalLock holds the file open only while writing.
            var roller = new log4net.Appender.RollingFileAppender
            {
                Name = "appender" + loggerName,
                File = System.IO.Path.Combine(Logger.GetLogFileDirectories().FirstOrDefault() ?? $@"C:\SELBENOR\Logs\Phaser", loggerName), 
                AppendToFile = true,
                CountDirection = 0,
                RollingStyle = log4net.Appender.RollingFileAppender.RollingMode.Composite,
                StaticLogFileName = false,
                MaximumFileSize = "5MB",
                DatePattern = @".yyyyMMdd'.txt'",
                MaxSizeRollBackups = -1,
                LockingModel = new log4net.Appender.FileAppender.MinimalLock()
            };
            // Each line holds date, thread and message; the name|category|level prefix comes from
            // Logger inside %message.
            var patternLayout = new log4net.Layout.PatternLayout {ConversionPattern = "%date [%thread] %message%newline"};
            // ActivateOptions must run after the properties are set, on the layout and then on the
            // appender, before either is used.
            patternLayout.ActivateOptions();
            roller.Layout = patternLayout;

            roller.ActivateOptions();

            return roller;
        }
    }
}
