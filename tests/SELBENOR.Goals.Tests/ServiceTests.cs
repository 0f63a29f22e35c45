/*
 * Tests the goal and task services with no view models, over fresh data files. Positions stay
 * 1-based and without gaps through insert, delete, cut and paste, and the title is stored. A
 * task's frequency is set from its name on create, and its deadline from a "by" date on update.
 * The helpers format each record as name@position, so one array compare checks both order and
 * numbering. The last test deletes the data folder to show that the first read recreates it with
 * the goals file.
 */
using System;
using System.IO;
using System.Linq;
using SELBENOR.Goals.DataAccess;
using SELBENOR.Goals.Infrastructure.Interfaces;
using SELBENOR.Goals.Infrastructure.Models;
using Xunit;
using static SELBENOR.Goals.Infrastructure.Constants;

namespace SELBENOR.Goals.Tests
{
    public class ServiceTests
    {
        private readonly IGoalService _goals;
        private readonly ITaskService _tasks;

        public ServiceTests()
        {
            Parts.FreshData();
            var container = Parts.Compose();
            _goals = container.GetExportedValue<IGoalService>();
            _tasks = container.GetExportedValue<ITaskService>();
        }

        private uint NewGoal(string name, uint position)
        {
            uint id;
            // Each creation must report success, otherwise the test fails in the helper.
            Assert.True(_goals.Create(new GoalModel { Name = name, Position = position }, out id));
            return id;
        }

        private uint NewTask(uint goalID, string name, uint position)
        {
            uint id;
            Assert.True(_tasks.Create(new TaskModel { GoalID = goalID, Name = name, Position = position }, out id));
            return id;
        }

        private string[] GoalNames()
        {
            return _goals.GetAll().Select(g => g.Name + "@" + g.Position).ToArray();
        }

        private string[] TaskNames(uint goalID)
        {
            return _tasks.GetAll(goalID).Select(t => t.Name + "@" + t.Position).ToArray();
        }

        [Fact]
        public void GoalsAreCreatedInsertedUpdatedAndDeletedAtTheirPositions()
        {
            uint first = NewGoal("First", 1);
            NewGoal("Last", 2);

            uint inserted;
            Assert.True(_goals.Insert(1, out inserted));
            // IDs here come in sequence: First, then Last as First+1, then the inserted goal as
            // First+2. Insert(1) places the new goal after position 1 and pushes Last to 3.
            Assert.Equal(first + 2, inserted);
            GoalModel goal = _goals.Get(inserted);
            goal.Name = "Middle";
            Assert.True(_goals.Update(goal));
            Assert.Equal(new[] { "First@1", "Middle@2", "Last@3" }, GoalNames());

            // Deleting renumbers the remaining goals from 1, and the deleted ID can no longer be
            // found.
            _goals.Delete(first);
            Assert.Equal(new[] { "Middle@1", "Last@2" }, GoalNames());
            Assert.Null(_goals.Get(first));
        }

        [Fact]
        public void CutAndPasteMovesAGoalWithItsTasks()
        {
            uint moved = NewGoal("Moved", 1);
            NewGoal("Stays", 2);
            NewTask(moved, "Its task", 1);

            // The cut removes Moved and renumbers Stays to 1. Paste(1) puts the goal back after
            // position 1, with its task, under the new pasted ID.
            _goals.Cut(moved);
            Assert.Equal(new[] { "Stays@1" }, GoalNames());

            uint pasted;
            Assert.True(_goals.Paste(1, out pasted));
            Assert.Equal(new[] { "Stays@1", "Moved@2" }, GoalNames());
            Assert.Equal(new[] { "Its task@1" }, TaskNames(pasted));
            // A second paste fails because the cut goal can be pasted only once.
            Assert.False(_goals.Paste(1, out pasted));
        }

        [Fact]
        public void TheTitleIsKept()
        {
            Assert.True(_goals.UpdateTitle("My year"));
            Assert.Equal("My year", _goals.GetTitle());
        }

        [Fact]
        public void TasksAreInsertedAndDeletedAtTheirPositions()
        {
            uint goal = NewGoal("Goal", 1);
            uint first = NewTask(goal, "First", 1);
            NewTask(goal, "Last", 2);

            uint inserted;
            // Task insert follows the same rule as goals: after position 1, so Last moves to 3.
            Assert.True(_tasks.Insert(goal, 1, out inserted));
            TaskModel task = _tasks.Get(inserted);
            task.Name = "Middle";
            Assert.True(_tasks.Update(task));
            Assert.Equal(new[] { "First@1", "Middle@2", "Last@3" }, TaskNames(goal));

            _tasks.Delete(first);
            Assert.Equal(new[] { "Middle@1", "Last@2" }, TaskNames(goal));
        }

        [Fact]
        public void CutAndPasteMovesATaskIntoAnotherGoal()
        {
            uint from = NewGoal("From", 1);
            uint to = NewGoal("To", 2);
            uint moved = NewTask(from, "Moved", 1);
            NewTask(from, "Stays", 2);
            NewTask(to, "There", 1);

            _tasks.Cut(moved);
            Assert.Equal(new[] { "Stays@1" }, TaskNames(from));

            uint pasted;
            // The cut task is pasted after position 1 of the other goal and becomes Moved@2.
            Assert.True(_tasks.Paste(to, 1, out pasted));
            Assert.Equal(new[] { "There@1", "Moved@2" }, TaskNames(to));
        }

        [Fact]
        public void ATasksFrequencyComesFromItsName()
        {
            uint goal = NewGoal("Goal", 1);
            var expected = new[]
            {
                Tuple.Create("Run every morning", TaskFrequency.Daily),
                Tuple.Create("Call mum every Monday", TaskFrequency.Weekly),
                Tuple.Create("Pay rent every month", TaskFrequency.Monthly),
                Tuple.Create("Check the car once a year", TaskFrequency.Yearly),
                Tuple.Create("Read a book", TaskFrequency.None)
            };

            foreach (var pair in expected)
            {
                // Every task is created at position 1. Only the frequency set at creation is
                // checked, as "every morning" gives Daily and "once a year" gives Yearly.
                uint id = NewTask(goal, pair.Item1, 1);
                Assert.Equal(pair.Item2, _tasks.Get(id).Frequency);
            }
        }

        [Fact]
        public void ATasksDeadlineComesFromTheDateAfterBy()
        {
            uint goal = NewGoal("Goal", 1);
            uint dated = NewTask(goal, "Send cards", 1);
            uint undated = NewTask(goal, "Read a book", 2);

            TaskModel task = _tasks.Get(dated);
            task.Name = "Send cards by 12/24/2026";
            // The deadline is read on update. The dated task gets the date after "by", and the
            // undated one, updated too, ends up with a deadline before today.
            _tasks.Update(task);
            _tasks.Update(_tasks.Get(undated));

            Assert.Equal(new DateTime(2026, 12, 24), _tasks.Get(dated).Deadline.Date);
            Assert.True(_tasks.Get(undated).Deadline < DateTime.Today);
        }

        [Fact]
        public void TheDataFolderIsMadeFromBaseFolderAndDataSourceFolder()
        {
            // The data folder is TestGoals beside the data access assembly. Deleting it
            // recursively shows that the first GetAll recreates the folder and the goals file, and
            // that the goal list is empty.
            string folder = Path.Combine(Path.GetDirectoryName(typeof(GoalsDB).Assembly.Location), "TestGoals");
            Directory.Delete(folder, true);

            Assert.Empty(_goals.GetAll());
            Assert.True(File.Exists(Path.Combine(folder, GoalsDB.GoalsDataFileName)));
        }
    }
}
