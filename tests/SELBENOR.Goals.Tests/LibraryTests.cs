/*
 * Checks the logging library and two small utility helpers. Log output is read back from the
 * single log4net MemoryAppender, which the constructor clears so each test sees only its own
 * events. Logged renders an event as level plus message, and the expected strings show the message
 * layout name|category|level|text. Some tests also work on real files: a named logger's own file,
 * and back-dated files in the log folder that GetLogFiles must include or leave out by their
 * times.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using log4net.Appender;
using Microsoft.Practices.Prism.Logging;
using SELBENOR.Logging;
using SELBENOR.Utilities;
using Xunit;

namespace SELBENOR.Goals.Tests
{
    public class LibraryTests
    {
        private readonly MemoryAppender _memory;

        public LibraryTests()
        {
            // Configure runs before the appender lookup. Single fails the setup unless the
            // configured repository holds exactly one MemoryAppender.
            LoggerFactory.GetLogger(LogCategory.ExecutionFlow, typeof(LibraryTests)).Configure();
            _memory = LogManager.GetRepository().GetAppenders().OfType<MemoryAppender>().Single();
            _memory.Clear();
        }

        private string[] Logged()
        {
            return _memory.GetEvents().Select(e => e.Level + " " + e.RenderedMessage).ToArray();
        }

        [Fact]
        public void ALoggerWritesAtTheLevelsItIsEnabledForFormatsAndPassesExceptionsOn()
        {
            // The Quiet DataAccess logger is expected to be enabled from Warning up, so only three
            // of the five calls below produce events.
            ILogger logger = LoggerFactory.GetLogger(LogCategory.DataAccess, "Quiet");
            var failure = new InvalidOperationException("disk full");

            Assert.False(logger.IsEnabled(LogLevel.Info));
            Assert.True(logger.IsEnabled(LogLevel.Warning));
            logger.Log(LogLevel.Debug, "hidden");
            logger.Log(LogLevel.Warning, "low on space");
            logger.LogFormat(LogLevel.Info, "{0} hidden", 1);
            logger.LogFormat(LogLevel.Error, "{0} of {1} saved", 1, 2);
            logger.Log(LogLevel.Fatal, "stopped", failure);

            Assert.Equal(new[] { "WARN Quiet|DataAccess|Warning|low on space", "ERROR Quiet|DataAccess|Error|1 of 2 saved", "FATAL Quiet|DataAccess|Fatal|stopped" }, Logged());
            // The exception object reaches the appender as the same instance, not a copy or a
            // wrapper.
            Assert.Same(failure, _memory.GetEvents().Last().ExceptionObject);
        }

        [Fact]
        public void TheLoggerAsPrismsFacadeMapsCategoriesToLevels()
        {
            // As a Prism facade, Category.Debug maps to Debug, Warn to Warning, Exception to Error
            // and Info to Info. Priority does not show in the output, and the logger name is the
            // full type name.
            ILoggerFacade facade = LoggerFactory.GetLoggerFacade(LogCategory.UIInteraction, typeof(LibraryTests));

            facade.Log("d", Category.Debug, Priority.Low);
            facade.Log("w", Category.Warn, Priority.Low);
            facade.Log("e", Category.Exception, Priority.High);
            facade.Log("i", Category.Info, Priority.None);

            string name = typeof(LibraryTests).FullName + "|UIInteraction|";
            Assert.Equal(new[] { "DEBUG " + name + "Debug|d", "WARN " + name + "Warning|w", "ERROR " + name + "Error|e", "INFO " + name + "Info|i" }, Logged());
        }

        [Fact]
        public void ANamedLoggerWritesToItsOwnRollingFileAtItsLevel()
        {
            // Exactly one log folder is expected. Audit files from earlier runs are deleted so
            // that the single file found afterwards is the one written here.
            string directory = Logger.GetLogFileDirectories().Single();
            foreach (string old in Directory.GetFiles(directory, "Audit.*"))
            {
                File.Delete(old);
            }

            // The "INFO" threshold means the Info line is written to the file and the Debug line
            // is not.
            ILogger audit = NamedLogger.CreateNamedLogger(LogCategory.DataAccess, "Audit", "INFO");
            audit.Log(LogLevel.Info, "goal saved");
            audit.Log(LogLevel.Debug, "not written");

            string text = File.ReadAllText(Directory.GetFiles(directory, "Audit.*").Single());
            Assert.Contains("Audit|DataAccess|Info|goal saved", text);
            Assert.DoesNotContain("not written", text);
        }

        [Fact]
        public void ATracerLogsEnterWithTheMethodAndItsParametersThenExitWithTheMilliseconds()
        {
            // The empty block logs Enter and Exit back to back. Enter names the calling test
            // method with its arguments joined by a comma and no space, "(1,two)", and Exit
            // carries the elapsed time as whole milliseconds.
            using (new Tracer(1, "two"))
            {
            }

            string[] logged = Logged();
            string method = typeof(LibraryTests).FullName + "." + nameof(ATracerLogsEnterWithTheMethodAndItsParametersThenExitWithTheMilliseconds);
            Assert.Equal(2, logged.Length);
            Assert.EndsWith("|ExecutionFlow|Debug|Enter " + method + "(1,two)", logged[0]);
            // Dots in the method name are escaped so that the regex matches them literally.
            Assert.Matches(@"\|Debug\|Exit \(\d+ ms\) " + method.Replace(".", @"\.") + "$", logged[1]);
        }

        [Fact]
        public void GetLogFilesReturnsTheFilesWrittenInTheRange()
        {
            // The window runs from a minute before now to a minute after, so the log file written
            // by the call below falls inside it.
            DateTime start = DateTime.Now.AddMinutes(-1);
            string directory = Logger.GetLogFileDirectories().Single();
            string old = Path.Combine(directory, "old.log");
            File.WriteAllText(old, "old");
            // Setting both the creation and last-write times in the past keeps old.log out of the
            // current window. Asked for a window starting at its last-write time, GetLogFiles
            // returns its full path alone.
            File.SetCreationTime(old, new DateTime(2000, 1, 1));
            File.SetLastWriteTime(old, new DateTime(2000, 1, 2));
            LoggerFactory.GetLogger(LogCategory.DataAccess, typeof(LibraryTests)).Log(LogLevel.Info, "now");

            var files = Logger.GetLogFiles(start, DateTime.Now.AddMinutes(1)).Select(Path.GetFileName).ToList();

            Assert.Contains("Tests.log", files);
            Assert.DoesNotContain("old.log", files);
            Assert.Equal(new[] { old }, Logger.GetLogFiles(new DateTime(2000, 1, 2), new DateTime(2000, 1, 3)));
        }

        [Fact]
        public void SameStringsIgnoresCase()
        {
            // The comparison ignores case but still needs the same length and letters.
            Assert.True(StringUtil.SameStrings("Goal", "gOAL"));
            Assert.False(StringUtil.SameStrings("Goal", "Goals"));
        }

        [Fact]
        public void BothToObservableCollectionsKeepTheOrderAndMakeNullEmpty()
        {
            var list = new List<string> { "b", "a", "c" };

            // Both extension classes keep the list order and turn null into an empty collection
            // instead of throwing.
            Assert.Equal(list, Utilities.Extensions.ExtensionMethods.ToObservableCollection(list));
            Assert.Equal(list, Infrastructure.Extensions.ExtensionMethods.ToObservableCollection(list));
            Assert.Empty(Utilities.Extensions.ExtensionMethods.ToObservableCollection<string>(null));
            Assert.Empty(Infrastructure.Extensions.ExtensionMethods.ToObservableCollection<string>(null));
        }
    }
}
