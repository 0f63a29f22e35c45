/*
 * Defines the logging contract: a configuration call, a level check and plain, formatted and
 * exception log calls.
 */
using System;

namespace SELBENOR.Logging
{
    public interface ILogger
    {
        void Configure();

        bool IsEnabled(LogLevel level);

        void Log(LogLevel level, object message);

        void LogFormat(LogLevel level, string format, params object[] args);

        void Log(LogLevel level, string debugMessage, Exception exception);
    }
}
