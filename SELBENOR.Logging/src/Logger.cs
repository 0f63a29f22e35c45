/*
 * Wraps a log4net logger with a fixed category and writes each entry as
 * "name|category|level|message" at the matching log4net level, for both this library's ILogger and
 * Prism's ILoggerFacade. Every constructor resolves the log4net logger and then calls Configure,
 * which loads log4net settings from the application configuration once per process, guarded by a
 * static flag and lock. Failures while writing are caught and sent to the OS event log through
 * OsEventLogger instead of reaching the caller. Static helpers read the configured file appenders
 * to find log directories and the files in them touched within a date range.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using log4net;
using log4net.Config;
using Microsoft.Practices.Prism.Logging;

namespace SELBENOR.Logging
{
    public class Logger : ILogger, ILoggerFacade
    {
        // this static locking object is declared
        // as a 'readonly' data member.
        private static readonly object LockObject = new object();

        /// <summary>
        /// Uses the log4net logger named after the given type's full name.
        /// </summary>
        public Logger(LogCategory category, Type declaringType)
        {
            _log = LogManager.GetLogger(declaringType);
            _category = category;

            Configure();
        }

        /// <summary>
        /// Looks the log4net logger up by name, so instances with the same name share one log4net
        /// logger with its level and appenders; NamedLogger relies on this after preparing that
        /// logger.
        /// </summary>
        public Logger( LogCategory category, string namedLogger)
        {
            _log = LogManager.GetLogger(namedLogger);
            _category = category;

            Configure();
        }

        /// <summary>
        /// The result depends on how many calls sit between the real caller and this constructor;
        /// see GetCallingClassLogger.
        /// </summary>
        public Logger(LogCategory category)
        {
            // FYI: this will get the underlying type, so it
            // leverages the in-heap class name and namespace, and is not dependent
            // on the TYPE being passed in as an argument
            _log = GetCallingClassLogger();
            _category = category;

            Configure();
        }

        /// <summary>
        /// Maps each level to log4net's matching enabled flag; a value outside the enum falls back
        /// to the Fatal check, the same fallback the Log methods use.
        /// </summary>
        public bool IsEnabled(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Debug:
                    return _log.IsDebugEnabled;
                case LogLevel.Error:
                    return _log.IsErrorEnabled;
                case LogLevel.Fatal:
                    return _log.IsFatalEnabled;
                case LogLevel.Info:
                    return _log.IsInfoEnabled;
                case LogLevel.Warning:
                    return _log.IsWarnEnabled;
                default:
                    return _log.IsFatalEnabled;
            }
        }

        public void Log(LogLevel level, object message)
        {
            try
            {
                // Builds the entry before any level check, e.g. logger "App.Orders", category
                // DataAccess, level Info and message "saved" give
                // "App.Orders|DataAccess|Info|saved"; log4net itself drops it if the level is off.
                var formattedMessage = string.Format("{0}|{1}|{2}|{3}", _log.Logger.Name, _category, level, message);
                switch (level)
                {
                    case LogLevel.Debug:
                        _log.Debug(formattedMessage);
                        break;
                    case LogLevel.Error:
                        _log.Error(formattedMessage);
                        break;
                    case LogLevel.Fatal:
                        _log.Fatal(formattedMessage);
                        break;
                    case LogLevel.Info:
                        _log.Info(formattedMessage);
                        break;
                    case LogLevel.Warning:
                        _log.Warn(formattedMessage);
                        break;
                    default:
                        _log.Fatal(formattedMessage);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure in formatting or in log4net is written to the OS event log and
                // swallowed, so the caller only sees an exception if the event log write itself
                // throws.
                OsEventLogger.LogExceptionEvent(ex);
            }
        }

        public void LogFormat(LogLevel level, string format, params object[] args)
        {
            try
            {
                // Checks the level first so string.Format runs only for entries that will be
                // written; a format with more placeholders than args throws FormatException, which
                // lands in the catch below.
                if (IsEnabled(level))
                {
                    var formattedMessage = string.Format(format, args);
                    // The formatted text passes through Log, which adds the name|category|level
                    // prefix.
                    Log(level, formattedMessage);
                }
            }
            catch (Exception ex)
            {
                OsEventLogger.LogExceptionEvent(ex);
            }
        }

        public void Log(LogLevel level, string debugMessage, Exception exception)
        {
            try
            {
                // Same prefix as the object overload; the exception is handed to log4net
                // separately so its layout can render it.
                var formattedMessage = string.Format("{0}|{1}|{2}|{3}", _log.Logger.Name, _category, level, debugMessage);
                switch (level)
                {
                    case LogLevel.Debug:
                        _log.Debug(formattedMessage, exception);
                        break;
                    case LogLevel.Error:
                        _log.Error(formattedMessage, exception);
                        break;
                    case LogLevel.Fatal:
                        _log.Fatal(formattedMessage, exception);
                        break;
                    case LogLevel.Info:
                        _log.Info(formattedMessage, exception);
                        break;
                    case LogLevel.Warning:
                        _log.Warn(formattedMessage, exception);
                        break;
                    default:
                        _log.Fatal(formattedMessage, exception);
                        break;
                }
            }
            catch (Exception ex)
            {
                OsEventLogger.LogExceptionEvent(ex);
            }
        }

        /// <summary>
        /// Prism's entry point: Priority is ignored, Prism's Exception category is written at
        /// Error, and a category not listed here writes nothing.
        /// </summary>
        public void Log(string message, Category category, Priority priority)
        {
            try
            {
                switch (category)
                {
                    case Category.Debug:
                        Log(LogLevel.Debug, message);
                        break;
                    case Category.Warn:
                        Log(LogLevel.Warning, message);
                        break;
                    case Category.Exception:
                        Log(LogLevel.Error, message);
                        break;
                    case Category.Info:
                        Log(LogLevel.Info, message);
                        break;
                }
            }
            catch (Exception e)
            {
                OsEventLogger.LogExceptionEvent(e);
            }
        }

        public void Configure()
        {
            // The lock and the static _configured flag mean the first Logger constructed in the
            // process configures log4net and every later instance returns at once.
            lock (LockObject)
            {
                // only do once
                if (_configured) return;

                // GetEntryAssembly is null when the process has no managed entry point, so the
                // logging assembly supplies the version instead.
                var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();

                //Set Global Properties
                log4net.GlobalContext.Properties["App.Version"] = FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion;

                // Loads the log4net configuration from the application configuration file.
                XmlConfigurator.Configure();

                _configured = true;
            }
        }

        /// <summary>
        ///     This will get the underlying type, so it <para />
        /// leverages the in-heap class name and namespace, and is not dependent <para />
        /// on the TYPE being passed in as an argument
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ILog GetCallingClassLogger()
        {
            // NoInlining keeps this method as its own frame: frame 0 is this method, 1 the
            // Logger(LogCategory) constructor and 2 its caller, so frame 3 is the caller one level
            // above that; through LoggerFactory.GetLogger(category) it is the class that called
            // the factory.
            var stackFrame = new StackFrame(3, false);
            var method = stackFrame.GetMethod();
            var type = method.DeclaringType;

            return LogManager.GetLogger(type);
        }

        public static List<string> GetLogFileDirectories()
        {
            //-- Collect the directories of the configured file appenders
            var logFileDirectories = new List<string>();
            var repository = LogManager.GetRepository();
            // An unconfigured or missing repository yields an empty list, not null.
            if (repository != null && repository.Configured)
            {
                // Only file appenders with a non-blank path count; Distinct folds appenders
                // writing to the same folder into one entry.
                logFileDirectories = repository
                                        .GetAppenders()
                                        .Where(a => a is log4net.Appender.FileAppender && !string.IsNullOrWhiteSpace((a as log4net.Appender.FileAppender).File))
                                        .Select(a => Path.GetDirectoryName((a as log4net.Appender.FileAppender).File))
                                        .Distinct()
                                        .ToList();
            }

            return logFileDirectories;
        }

        public static IEnumerable<string> GetLogFiles(DateTime from, DateTime to)
        {
            return GetLogFiles(GetLogFileDirectories(), from, to);
        }

        /// <summary>
        /// Returns full paths of top-level files in each existing directory whose creation time or
        /// last-write time falls within from..to inclusive (&amp;&amp; binds before ||); a file
        /// created before from but written inside the range is included. Missing directories are
        /// skipped, and a directory listed twice contributes its files twice.
        /// </summary>
        public static IEnumerable<string> GetLogFiles( IEnumerable<string> logFileDirectories, DateTime from, DateTime to)
        {
            // Use the directory path to locate log files within the specified dates for upload
            var logFiles = new List<string>();
            foreach (var dir in logFileDirectories)
            {
                var directory = new DirectoryInfo(dir);
                if (directory.Exists)
                    logFiles.AddRange(directory.EnumerateFiles()
                                            .Where( f => f.CreationTime >= from && f.CreationTime <= to || f.LastWriteTime >= from && f.LastWriteTime <= to)
                                            .Select(fi => fi.FullName)
                    );
            }
            return logFiles;
        }
        #region Private Data Members

        /// <summary>
        /// Static, so one flag serves all Logger instances; it is only read and set under
        /// LockObject.
        /// </summary>
        private static bool _configured;
        /// <summary>
        /// Fixed per instance and written into the prefix of every entry.
        /// </summary>
        private readonly LogCategory _category;
        private readonly ILog _log;

        #endregion
    }
}
