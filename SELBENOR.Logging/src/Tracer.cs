/*
 * Traces method execution: created at the start of a method, usually in a using block, it logs
 * "Enter" with the method name and optional arguments, and on Dispose logs "Exit" with the elapsed
 * milliseconds, then raises the Disposed callback. All instances write through one static
 * ExecutionFlow logger at the level given to the constructor, Debug by default. The method name is
 * found by walking the stack to the first frame outside this logging assembly and is cached per
 * instance.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace SELBENOR.Logging
{
    public class Tracer : IDisposable
    {
        #region INTERFACE

        private const string ENTER_METHOD = "Enter ";
        private const string EXIT_METHOD = "Exit ";
        private const string INSIDE_METHOD = "Inside ";

        /// <summary>
        /// Static and shared by every Tracer; built through the stack-resolved factory overload.
        /// </summary>
        private static readonly ILogger _logger = LoggerFactory.GetLogger(LogCategory.ExecutionFlow);
        private readonly LogLevel _logLevel;
        // MetaData about a Method
        private string _methodName;

        /// <summary>
        /// Passes null, so the entry line has no argument list, e.g. "Enter App.Orders.Save".
        /// </summary>
        public Tracer() : this(LogLevel.Debug, null)
        {
        }

        public Tracer(params object[] parms) : this(LogLevel.Debug, parms)
        {
        }

        private readonly Stopwatch _stopwatch = new Stopwatch();

        public Tracer(LogLevel level, params object[] parms)
        {
            // The stopwatch starts before the entry is logged, so the exit time includes that
            // logging.
            _stopwatch.Start();
            _logLevel = level;

            // Arguments are joined with commas through their ToString, e.g. 42 and "x" give "Enter
            // App.Orders.Save(42,x)".
            if (parms == null)
                LogImpl(ENTER_METHOD + GetMethodName());
            else
                LogImpl(ENTER_METHOD + GetMethodName() + GetMethodParms(parms));
        }

        /// <summary>
        /// Invoked as a plain delegate after the exit entry is logged.
        /// </summary>
        public EventHandler<EventArgs> Disposed { get; set; }

        public void Log(string message)
        {
            LogImpl($"{INSIDE_METHOD}{GetMethodName()}: {message}");
        }

        /// <summary>
        /// The format is appended right after the method name with no separator, unlike
        /// Log(string), which adds ": "; the level is checked before anything is built.
        /// </summary>
        public void Log(string format, params object[] args)
        {
            if (!IsEnabled) return;
            var methodLogEntry = $"{INSIDE_METHOD}{GetMethodName()}{format}";
            _logger.LogFormat(_logLevel, methodLogEntry, args);
        }

        public void Dispose()
        {
            _stopwatch.Stop();
            // Produces e.g. "Exit (15 ms) App.Orders.Save".
            LogImpl($"{EXIT_METHOD}({_stopwatch.ElapsedMilliseconds} ms) {GetMethodName()}");

            if (Disposed != null)
                Disposed(this, new EventArgs());
        }

        #endregion

        #region IMPLEMENTATION

        private bool IsEnabled => _logger.IsEnabled(_logLevel);

        private string GetMethodParms(params object[] parms)
        {
            return $"({string.Join(",", parms)})";
        }

        private string GetMethodName()
        {
            // Resolved once per instance, so later Log calls report the method found first, even
            // when made from a nested method; if no frame qualifies, the stack is walked again on
            // the next call.
            if (string.IsNullOrEmpty(_methodName))
            {
                var stackTrace = new StackTrace(true);

                // Starts at frame 2 to skip this method and its immediate caller, then skips every
                // frame declared in this logging assembly, so Tracer and Logger frames never
                // count.
                for (var i = 2; i < stackTrace.FrameCount; i++)
                {
                    var stackFrameMethod = stackTrace.GetFrame(i).GetMethod();

                    if (stackFrameMethod == null)
                        continue;

                    var declaringType = stackFrameMethod.DeclaringType;
                    if (declaringType != null && declaringType.Assembly != Assembly.GetExecutingAssembly())
                    {
                        _methodName = declaringType.FullName + "." + stackFrameMethod.Name;
                        break;
                    }
                }
            }

            return _methodName;
        }

        private void LogImpl(object message)
        {
            // Returns before the shared logger is touched when this tracer's level is disabled.
            if (!IsEnabled) return;
            _logger.Log(_logLevel, message);
        }

        #endregion
    }
}
