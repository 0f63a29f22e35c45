/*
 * Exercises the goals page view model against real goal and task services composed over freshly
 * deleted data files, so each test begins with the single empty goal and empty task that the first
 * test expects on first start. Tests act only through view model properties and commands, then
 * compare the page's collections with what the services stored. ReloadedGoal executes the page's
 * test button command to rebuild the goals from storage, so asserts made after it show what was
 * persisted. GoalWithTasks builds task lists the way a user would, by naming a task and pressing
 * Enter on it.
 */
using System;
using System.Linq;
using Microsoft.Practices.Prism.PubSubEvents;
using SELBENOR.Goals.Infrastructure.Events;
using SELBENOR.Goals.Infrastructure.Interfaces;
using SELBENOR.Goals.Infrastructure.Models;
using SELBENOR.Goals.Modules.Goals.ViewModels;
using Xunit;
using static SELBENOR.Goals.Infrastructure.Constants;

namespace SELBENOR.Goals.Tests
{
    public class GoalsPageTests
    {
        private readonly IEventAggregator _events;
        private readonly IGoalService _goals;
        private readonly ITaskService _tasks;
        private readonly GoalsPageViewModel _page;

        public GoalsPageTests()
        {
            // The data files are removed before composing, so the services and the page start from
            // no stored goals or tasks.
            Parts.FreshData();
            var container = Parts.Compose(typeof(GoalsPageViewModel));
            _events = container.GetExportedValue<IEventAggregator>();
            _goals = container.GetExportedValue<IGoalService>();
            _tasks = container.GetExportedValue<ITaskService>();
            _page = container.GetExportedValue<GoalsPageViewModel>();
        }

        private string[] PageGoals()
        {
            // Goal names in the page's display order, for comparing with the stored order from
            // SavedGoals.
            return _page.Goals.Select(g => g.GoalName).ToArray();
        }

        private string[] SavedGoals()
        {
            return _goals.GetAll().Select(g => g.Name).ToArray();
        }

        private string[] SavedTasks(GoalViewModel goal)
        {
            // Each task appears as name@position, so one array compare checks both order and
            // numbering; an unnamed task at position 1 shows as "@1".
            return _tasks.GetAll(goal.Goal.ID).Select(t => t.Name + "@" + t.Position).ToArray();
        }

        /// <summary>
        /// Afterwards callers read _page.Goals again instead of reusing an older GoalViewModel, as
        /// the completion tests do.
        /// </summary>
        private GoalViewModel ReloadedGoal()
        {
            _page.TestButtonCommand.Execute(null);
            return _page.Goals[0];
        }

        /// <summary>
        /// Names the first goal's existing task, then presses Enter on the previous task to add one
        /// below and names it. For ("One", "Two"), task 0 becomes "One", Enter on it adds task 1,
        /// which becomes "Two". At least one name is needed, because names[0] is read
        /// unconditionally.
        /// </summary>
        private GoalViewModel GoalWithTasks(params string[] names)
        {
            GoalViewModel goal = _page.Goals[0];
            goal.Tasks[0].TaskName = names[0];
            for (int i = 1; i < names.Length; i++)
            {
                goal.Tasks[i - 1].TaskEnterCommand.Execute("Enter");
                goal.Tasks[i].TaskName = names[i];
            }

            return goal;
        }

        [Fact]
        public void FirstStartGivesOneEmptyGoalAndReloadShowsTheSavedGoalsInOrder()
        {
            Assert.Single(_page.Goals);
            Assert.Single(_page.Goals[0].Tasks);
            Assert.Single(_goals.GetAll());
            Assert.Single(_tasks.GetAll(_page.Goals[0].Goal.ID));

            // InsertGoal adds the new goal below the one it is called on. After the first call the
            // list is [First, new], which is named Last. The second insert below First gives
            // [First, new, Last], and the new goal is named Middle.
            _page.Goals[0].GoalName = "First";
            _page.Goals[0].InsertGoal();
            _page.Goals[1].GoalName = "Last";
            _page.Goals[0].InsertGoal();
            _page.Goals[1].GoalName = "Middle";
            _page.Goals[0].Tasks[0].TaskComplete = true;
            // The subscription is made before the reload so that the title published during the
            // reload is captured.
            _goals.UpdateTitle("My year");
            string published = null;
            _events.GetEvent<LoadGoalsTitleEvent>().Subscribe(arg => published = arg.Title);

            _page.TestButtonCommand.Execute(null);

            Assert.Equal("My year", published);
            Assert.Equal(new[] { "First", "Middle", "Last" }, PageGoals());
            Assert.True(_page.Goals[0].Tasks[0].TaskComplete);
        }

        [Fact]
        public void GoalsAreRenamedInsertedBelowDeletedWithTheirTasksAndCollapsed()
        {
            GoalViewModel first = _page.Goals[0];
            first.GoalName = "First";
            first.InsertGoal();
            GoalViewModel second = _page.Goals[1];
            second.GoalName = "Second";
            Assert.Equal(new[] { "First", "Second" }, SavedGoals());

            // The task ID is taken before the delete so the test can show that the goal's task was
            // removed from storage as well.
            uint secondTask = second.Tasks[0].Task.ID;
            second.DeleteGoal();
            Assert.Equal(new[] { "First" }, PageGoals());
            Assert.Equal(new[] { "First" }, SavedGoals());
            Assert.Null(_tasks.Get(secondTask));

            // Collapsing or expanding the task list is written straight through to the stored
            // goal's ViewState.
            first.IsTaskListExpanded = false;
            Assert.Equal(ViewState.Collapsed, _goals.Get(first.Goal.ID).ViewState);
            first.IsTaskListExpanded = true;
            Assert.Equal(ViewState.Expanded, _goals.Get(first.Goal.ID).ViewState);
        }

        [Fact]
        public void CutAndPasteMovesAGoalWithItsTasks()
        {
            GoalViewModel moved = GoalWithTasks("Its task");
            moved.GoalName = "Moved";
            moved.InsertGoal();
            GoalViewModel stays = _page.Goals[1];
            stays.GoalName = "Stays";

            // After the cut only Stays is on the page. Pasting on Stays puts the cut goal below
            // it, together with its task's name and stored position.
            moved.CutGoal();
            Assert.Equal(new[] { "Stays" }, PageGoals());
            stays.PasteGoal();

            Assert.Equal(new[] { "Stays", "Moved" }, PageGoals());
            Assert.Equal(new[] { "Stays", "Moved" }, SavedGoals());
            Assert.Equal("Its task", _page.Goals[1].Tasks.Single().TaskName);
            Assert.Equal(new[] { "Its task@1" }, SavedTasks(_page.Goals[1]));
        }

        [Fact]
        public void CheckingAGoalChecksItsTasksAndUncheckingClearsThem()
        {
            GoalViewModel goal = GoalWithTasks("One", "Two");

            // Checking the goal marks every stored task Complete. Unchecking later puts them back
            // to Created.
            goal.IsGoalComplete = true;
            Assert.All(_tasks.GetAll(goal.Goal.ID), t => Assert.Equal(Status.Complete, t.Status));
            Assert.True(ReloadedGoal().IsGoalComplete);

            // The reload replaced the view models, so the goal is read again from the page.
            goal = _page.Goals[0];
            goal.IsGoalComplete = false;
            Assert.All(goal.Tasks, t => Assert.False(t.TaskComplete));
            Assert.All(_tasks.GetAll(goal.Goal.ID), t => Assert.Equal(Status.Created, t.Status));
            Assert.False(ReloadedGoal().IsGoalComplete);
        }

        [Fact]
        public void ATasksRenameSetsItsScheduleAndEnterInsertsAFocusedTaskBelow()
        {
            GoalViewModel goal = _page.Goals[0];
            // Renaming parses the schedule: "every month" gives Monthly, and the date after "by"
            // becomes the deadline.
            goal.Tasks[0].TaskName = "Pay rent every month by 12/24/2026";
            TaskModel saved = _tasks.Get(goal.Tasks[0].Task.ID);
            Assert.Equal(TaskFrequency.Monthly, saved.Frequency);
            Assert.Equal(new DateTime(2026, 12, 24), saved.Deadline.Date);

            goal.Tasks[0].TaskEnterCommand.Execute("Enter");
            Assert.Equal(2, goal.Tasks.Count);
            Assert.True(goal.Tasks[1].IsFocused);
            Assert.False(goal.Tasks[0].IsFocused);
            // The task added by Enter is stored at position 2, directly below the first task.
            Assert.Equal(2u, _tasks.Get(goal.Tasks[1].Task.ID).Position);

            // Deleting the first task moves the unnamed task up to position 1, hence "@1".
            goal.Tasks[0].DeleteTask();
            Assert.Equal(1u, goal.Tasks.Single().TaskPosition);
            Assert.Equal(new[] { "@1" }, SavedTasks(goal));
        }

        [Fact]
        public void CutAndPasteMovesATaskIntoAnotherGoal()
        {
            GoalViewModel from = GoalWithTasks("Moved", "Stays");
            from.InsertGoal();
            GoalViewModel to = _page.Goals[1];
            to.Tasks[0].TaskName = "There";

            // The cut removes Moved from its goal. Pasting on There puts Moved below it at
            // position 2 and leaves Stays renumbered to 1 in the source goal.
            from.Tasks[0].CutTask();
            Assert.Equal(new[] { "Stays" }, from.Tasks.Select(t => t.TaskName));
            to.Tasks[0].PasteTask();

            Assert.Equal(new[] { "There", "Moved" }, to.Tasks.Select(t => t.TaskName));
            Assert.Equal(new[] { "There@1", "Moved@2" }, SavedTasks(to));
            Assert.Equal(new[] { "Stays@1" }, SavedTasks(from));
        }

        [Fact]
        public void AGoalCompletesWhenAllItsTasksDoAndUncheckingOneClearsIt()
        {
            GoalViewModel goal = GoalWithTasks("One", "Two");

            goal.Tasks[0].TaskComplete = true;
            Assert.False(goal.IsGoalComplete);
            goal.Tasks[1].TaskComplete = true;
            Assert.True(goal.IsGoalComplete);
            goal = ReloadedGoal();
            Assert.True(goal.IsGoalComplete);

            goal.Tasks[0].TaskComplete = false;
            Assert.False(goal.IsGoalComplete);
            goal = ReloadedGoal();
            Assert.False(goal.IsGoalComplete);

            // Task 0 ("One") is the only unchecked task. Once it is deleted only the checked "Two"
            // remains, so the goal becomes complete.
            goal.Tasks[0].DeleteTask();
            Assert.True(goal.IsGoalComplete);
            Assert.True(ReloadedGoal().IsGoalComplete);
        }

        [Fact]
        public void AFilterShowsOnlyTheTasksOfItsFrequencyAndClearingShowsAll()
        {
            GoalViewModel goal = GoalWithTasks("Pay rent every month", "Read a book");

            // The monthly filter hides "Read a book", which has no frequency. Clearing the filter
            // brings it back in its original place.
            goal.IsMonthly = true;
            Assert.Equal(new[] { "Pay rent every month" }, goal.Tasks.Select(t => t.TaskName));

            goal.IsMonthly = false;
            Assert.Equal(new[] { "Pay rent every month", "Read a book" }, goal.Tasks.Select(t => t.TaskName));
        }

        [Fact]
        public void DeletingTheLastTaskLeavesOneEmptyTask()
        {
            GoalViewModel goal = GoalWithTasks("Only");
            uint only = goal.Tasks[0].Task.ID;

            // Deleting the only task replaces it with a fresh empty task that has a new ID, is at
            // position 1 and is unchecked, so the goal is not complete.
            goal.Tasks[0].DeleteTask();

            Assert.NotEqual(only, goal.Tasks.Single().Task.ID);
            Assert.Equal(new[] { "@1" }, SavedTasks(goal));
            Assert.False(goal.IsGoalComplete);
            Assert.False(ReloadedGoal().IsGoalComplete);
        }
    }
}
