/*
 * Writes messages to the Windows event log under a fixed log and source name, creating the source
 * on first use. Each write opens an EventLog, writes one entry and disposes it; Logger uses this
 * as its fallback when log4net fails.
 */
using System;
using System.Diagnostics;

namespace SELBENOR.Logging
{
    public static class OsEventLogger
    {
        private const string ApplicationName = "SELBENOR.Phaser";
        private const string SourceName = "SELBENOR.Phaser.AppSource";

        public static void LogExceptionEvent(Exception ex)
        {
            using (var eventLog = ConfigureEventLog())
            {
                // Only the exception message is written, not its type or stack trace.
                eventLog.WriteEntry(ex.Message, EventLogEntryType.Error);
            }
        }

        public static void LogEvent(string message, EventLogEntryType logType)
        {
            using (var eventLog = ConfigureEventLog())
            {
                eventLog.WriteEntry(message, logType);
            }
        }

        /// <summary>
        /// Exceptions from the source check or creation are not caught here and reach the caller,
        /// including Logger's catch blocks.
        /// </summary>
        private static EventLog ConfigureEventLog()
        {
            EventLog eventLog;
            // confirming and creating init the event log source
            if (!EventLog.SourceExists(SourceName))
            {
                // Requires Administrative access
                EventLog.CreateEventSource(SourceName, ApplicationName);
                eventLog = new EventLog(ApplicationName) {Source = SourceName};
                // Right after the source is created a fixed informational entry is written,
                // followed by the caller's entry.
                eventLog.WriteEntry("Event log source created", EventLogEntryType.Information);
            }
            else
                eventLog = new EventLog(ApplicationName) {Source = SourceName};

            return eventLog;
        }
    }
}
