/*
 * Composes the real services with every screen view model over fresh data files and adds a region
 * manager that records requests, so navigation is checked as "region uri" strings instead of real
 * view switching. Tests cover the header toggles and help button, title storage, the footer's
 * congratulation lines, and the schedule lists that gather tasks from all goals by frequency or
 * deadline. NewTasks seeds goals and tasks through the services before a list view model is
 * resolved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.Prism.Regions;
using SELBENOR.Goals.Infrastructure.Interfaces;
using SELBENOR.Goals.Infrastructure.Models;
using SELBENOR.Goals.Modules.Goals.ViewModels;
using SELBENOR.Goals.ViewModels;
using Xunit;

namespace SELBENOR.Goals.Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// Records where the view models ask the regions to go.
        /// </summary>
        private class RecordingRegionManager : IRegionManager
        {
            /// <summary>
            /// Every navigation request is appended in call order as region name, a space and the
            /// Uri text.
            /// </summary>
            public readonly List<string> Requests = new List<string>();

            public void RequestNavigate(string regionName, Uri source)
            {
                Requests.Add(regionName + " " + source);
            }
        }

        private readonly RecordingRegionManager _regions = new RecordingRegionManager();
        private readonly CompositionContainer _container;
        private readonly IGoalService _goals;
        private readonly ITaskService _tasks;

        public ScreenTests()
        {
            Parts.FreshData();
            _container = Parts.Compose(typeof(GoalsPageViewModel), typeof(HeaderViewModel), typeof(HelpViewModel), typeof(FooterViewModel),
                typeof(DailyViewModel), typeof(WeeklyViewModel), typeof(MonthlyViewModel), typeof(YearlyViewModel), typeof(NonRecurringViewModel));
            // The recorder is added before any view model is resolved, because
            // CompositionContainer creates a part on its first GetExportedValue.
            _container.ComposeExportedValue<IRegionManager>(_regions);
            _goals = _container.GetExportedValue<IGoalService>();
            _tasks = _container.GetExportedValue<ITaskService>();
        }

        [Fact]
        public void EachHeaderToggleAsksForItsViewAndClearingItReturnsToTheGoalsPage()
        {
            var header = _container.GetExportedValue<HeaderViewModel>();

            // Each toggle set to true requests its own view in MainRegion. Clearing the last one
            // requests GoalsPageView, which gives six requests in all.
            header.IsDaily = true;
            header.IsWeekly = true;
            header.IsMonthly = true;
            header.IsYearly = true;
            header.IsNoSchedule = true;
            header.IsNoSchedule = false;

            Assert.Equal(new[] { "MainRegion /DailyView", "MainRegion /WeeklyView", "MainRegion /MonthlyView", "MainRegion /YearlyView",
                "MainRegion /NonRecurringView", "MainRegion /GoalsPageView" }, _regions.Requests);
        }

        [Fact]
        public void HelpOpensTheHelpViewAndPressedAgainReturnsToTheGoalsPage()
        {
            var header = _container.GetExportedValue<HeaderViewModel>();
            var help = _container.GetExportedValue<HelpViewModel>();

            // The first click asks for HelpView. OnNavigatedTo then marks help as shown, and the
            // second click returns to GoalsPageView.
            header.HelpCommand.Execute(null);
            help.OnNavigatedTo(new NavigationContext(HeaderViewModel.HelpViewUri));
            header.HelpCommand.Execute(null);
            Assert.Equal(new[] { "MainRegion /HelpView", "MainRegion /GoalsPageView" }, _regions.Requests);

            bool? confirmed = null;
            // Help refuses a navigation to HelpView itself and accepts one to GoalsPageView.
            help.ConfirmNavigationRequest(new NavigationContext(new Uri("/HelpView", UriKind.Relative)), result => confirmed = result);
            Assert.False(confirmed);
            help.ConfirmNavigationRequest(new NavigationContext(new Uri("/GoalsPageView", UriKind.Relative)), result => confirmed = result);
            Assert.True(confirmed);
        }

        [Fact]
        public void ATitleSetInTheHeaderIsKept()
        {
            var header = _container.GetExportedValue<HeaderViewModel>();

            header.Title = "My year";

            Assert.Equal("My year", _goals.GetTitle());
        }

        private static List<string> Lines(string field)
        {
            // Reads a private static line list of FooterViewModel by reflection. A renamed field
            // gives null here and throws, and a field of another type fails the cast.
            return (List<string>)typeof(FooterViewModel).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        [Fact]
        public void TheFooterCongratulatesACheckedTaskOrGoalAndNotAnUncheckedTask()
        {
            var footer = _container.GetExportedValue<FooterViewModel>();
            GoalViewModel goal = _container.GetExportedValue<GoalsPageViewModel>().Goals[0];

            // Unchecking a task that is already unchecked must not show a congratulation.
            goal.Tasks[0].TaskComplete = false;
            Assert.False(footer.IsShowCongrats);

            goal.Tasks[0].TaskComplete = true;
            Assert.True(footer.IsShowCongrats);
            Assert.Contains(footer.CongratsText, Lines("_congratsTask"));

            // Checking the goal switches the text to one of the goal lines.
            goal.IsGoalComplete = true;
            Assert.Contains(footer.CongratsText, Lines("_congratsGoal"));
        }

        private void NewTasks(string goalName, params string[] names)
        {
            uint goalID;
            // Each call adds a goal at position 1 and its tasks at positions 1, 2, 3 and so on.
            _goals.Create(new GoalModel { Name = goalName, Position = 1 }, out goalID);
            for (int i = 0; i < names.Length; i++)
            {
                uint taskID;
                _tasks.Create(new TaskModel { GoalID = goalID, Name = names[i], Position = (uint)i + 1 }, out taskID);
                // Each task is updated after it is created, as in the service deadline test, so
                // that a "by" date in its name becomes the deadline.
                _tasks.Update(_tasks.Get(taskID));
            }
        }

        private static string[] Listed(IEnumerable<GlobalTaskViewModel> tasks)
        {
            // Sorting makes the comparison independent of the order the list builds.
            return tasks.Select(t => t.GoalName + ": " + t.TaskName).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void TheDailyListHasDailyTasksAndTasksDueTodayOrLater()
        {
            // Dates use the current culture's short pattern. Expected are the daily task, the
            // tasks due today and tomorrow, and the one named "today". "Read a book" has no
            // schedule and the one due yesterday is past, so both are left out.
            string today = DateTime.Today.ToString("d");
            string tomorrow = DateTime.Today.AddDays(1).ToString("d");
            string yesterday = DateTime.Today.AddDays(-1).ToString("d");
            NewTasks("Home", "Run every day", "Read a book", "Pay the bill by " + today);
            NewTasks("Work", "Send cards by " + tomorrow, "File notes by " + yesterday, "Call Bob today");

            var daily = _container.GetExportedValue<DailyViewModel>();

            Assert.Equal(new[] { "Home: Pay the bill by " + today, "Home: Run every day", "Work: Call Bob today", "Work: Send cards by " + tomorrow },
                Listed(daily.Tasks));
        }

        [Fact]
        public void TheScheduleListsHoldTheirOwnTasksOfEveryGoal()
        {
            // Weekly takes both "every Monday" and "weekly". The task with no schedule lands only
            // in the non-recurring list, and the daily task is checked by none of these lists.
            NewTasks("Home", "Run every day", "Call mum every Monday", "Pay rent every month");
            NewTasks("Work", "Plan every year", "Read a book", "Sort mail weekly");

            Assert.Equal(new[] { "Home: Call mum every Monday", "Work: Sort mail weekly" }, Listed(_container.GetExportedValue<WeeklyViewModel>().Tasks));
            Assert.Equal(new[] { "Home: Pay rent every month" }, Listed(_container.GetExportedValue<MonthlyViewModel>().Tasks));
            Assert.Equal(new[] { "Work: Plan every year" }, Listed(_container.GetExportedValue<YearlyViewModel>().Tasks));
            Assert.Equal(new[] { "Work: Read a book" }, Listed(_container.GetExportedValue<NonRecurringViewModel>().Tasks));
        }
    }
}
