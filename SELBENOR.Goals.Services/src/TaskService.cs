/*
 * Manages tasks by passing them to the static TaskData store and deriving two fields from each
 * task's free-text name: a repeat frequency, found by matching keyword phrases, and a deadline,
 * parsed from the word after "by". Create derives only the frequency, while Update derives both
 * before saving, so Paste and every edit refresh them. Cut and Paste share the _cutTask field, so
 * Paste does nothing useful until a Cut has run. GetTasks returns tasks sorted by Position, and
 * the daily list also pulls in tasks whose names mark them for today or whose deadline is at least
 * a day away.
 */
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.PubSubEvents;
using SELBENOR.Goals.DataAccess;
using static SELBENOR.Goals.Infrastructure.Constants;
using SELBENOR.Goals.Infrastructure.Interfaces;
using SELBENOR.Goals.Infrastructure.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace SELBENOR.Goals.Services
{
    [Export(typeof(ITaskService))]
    public class TaskService : ITaskService
    {
        #region Readonly Public Properties

        /// <summary>
        /// Static, so it reflects the latest write by any TaskService instance; Cut doesn't set it.
        /// </summary>
        public static string StatusMessage { get; private set; }

        #endregion Readonly Public Properties

        #region Private Fields

        private readonly ILoggerFacade _logger;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Matched as case-insensitive substrings of the task name, and the first list in
        /// GetTaskFrequency's order that matches decides the frequency.
        /// </summary>
        private static string[] DailyKeyWords = new string[] { "every day", "daily", "once a day", "each day",
            "every morning", "once every morning", "each morning",
            "every afternoon", "once every afternoon", "each afternoon",
            "every evening", "once every evening", "each evening",
            "every night", "nightly", "once every night", "each night",
            "every midnight", "once every midnight", "each midnight" };

        /// <summary>
        /// Used only by IsTaskForToday, which compares these against the lowercased name without
        /// lowering them, so they must stay lowercase.
        /// </summary>
        private static string[] TodayKeyWords = new string[] { "today",
            "this morning",
            "this afternoon",
            "tonight",
            "this evening",
            "at noon",
            "at lunch" };

        private static string[] WeeklyKeyWords = new string[] { "every week", "weekly", "once a week", "each week",
            "each Mon", "each Mon.", "each Monday", "every Mon", "every Mon.", "every Monday",
            "each Tue", "each Tue.", "each Tuesday", "every Tue", "every Tue.", "every Tuesday",
            "each Wed", "each Wed.", "each Wednesday", "every Wed", "every Wed.", "every Wednesday",
            "each Thu", "each Thu.", "each Thursday", "every Thu", "every Thu.", "every Thursday",
            "each Fri", "each Fri.", "each Friday", "every Fri", "every Fri.", "every Friday",
            "each Sat", "each Sat.", "each Saturday", "every Sat", "every Sat.", "every Saturday",
            "each Sun", "each Sun.", "each Sunday", "every Sun", "every Sun.", "every Sunday" };

        private static string[] MonthlyKeyWords = new string[] { "every month", "monthly", "once a month", "each month" };

        private static string[] YearlyKeyWords = new string[] { "every year", "yearly", "once a year", "each year",
            "each Jan", "each Jan.", "each January", "every Jan", "every Jan.", "every January",
            "each Feb", "each Feb.", "each February", "every Feb", "every Feb.", "every February",
            "each Mar", "each Mar.", "each March", "every Mar", "every Mar.", "every March",
            "each Apr", "each Apr.", "each April", "every April", "every Apr.", "every April",
            "each May", "each May", "every May", "every May",
            "each Jun", "each Jun", "every Jun", "every Jun",
            "each Jul", "each Jul.", "each Jul", "every Jul", "every Jul.", "every Jul",
            "each Aug", "each Aug.", "each August", "every Aug", "every Aug.", "every August",
            "each Sep", "each Sep.", "each September", "every Sep", "every Sep.", "every Septemper",
            "each Oct", "each Oct.", "each Oct", "every October", "every Oct.", "every October",
            "each Nov", "each Nov.", "each Nov", "every November", "every Nov.", "every November",
            "each Dec", "each Dec.", "each December", "every Dec", "every Dec.", "every December"};
        private TaskModel _cutTask;

        #endregion Private Fields

        #region Public Constructors

        [ImportingConstructor]
        public TaskService(IEventAggregator eventAggregator, ILoggerFacade logger)
        {
            this._logger = logger;
            this._eventAggregator = eventAggregator;
        }

        #endregion Public Constructors

        #region Public Methods

        public bool Create(TaskModel task, out uint taskID)
        {
            // Only the frequency is derived here; the deadline is first set when the task goes
            // through Update. The task object passed in is changed in place.
            var success = TaskData.Add(GetTaskFrequency(task), out taskID);

            _logger.Log(TaskData.StatusMessage, Category.Debug, Priority.Low);
            StatusMessage = TaskData.StatusMessage;

            return success;
        }

        public bool Insert(uint goalID, uint position, out uint taskID)
        {
            var success = TaskData.Insert(goalID, position, out taskID);

            _logger.Log(TaskData.StatusMessage, Category.Debug, Priority.Low);
            StatusMessage = TaskData.StatusMessage;

            return success;
        }

        public void Delete(uint taskID)
        {
            TaskData.Delete(taskID);

            _logger.Log(TaskData.StatusMessage, Category.Debug, Priority.Low);
            StatusMessage = TaskData.StatusMessage;
        }

        public void Cut(uint taskID)
        {
            // The task is read before it is deleted so that Paste can recreate it under a new ID.
            _cutTask = TaskData.Get(taskID);
            TaskData.Delete(taskID);
        }

        public bool Paste(uint goalID, uint position, out uint taskID)
        {
            taskID = 0;
            var success = false;

            if (_cutTask == null)
            {
                return success;
            }

            // Insert makes the new record and yields its ID, then Update writes the cut task's
            // data into it and derives frequency and deadline again. If Insert fails, _cutTask
            // stays set and Paste can be retried. The saved position is one past the argument, so
            // pasting at 0 stores Position 1.
            if (TaskData.Insert(goalID, position, out taskID))
            {
                _cutTask.ID = taskID;
                _cutTask.GoalID = goalID;
                _cutTask.Position = position + 1;
                success = Update(_cutTask);
                _cutTask = null;
            }

            return success;
        }

        /// <summary>
        /// Checks run in the order daily, monthly, weekly, yearly, and the first match wins. For
        /// example, "review daily and every week" becomes Daily even though it also contains a
        /// weekly phrase.
        /// </summary>
        private TaskModel GetTaskFrequency(TaskModel task)
        {
            if (IsTaskFrequency(task, TaskFrequency.Daily))
            {
                task.Frequency = TaskFrequency.Daily;
            }
            else if (IsTaskFrequency(task, TaskFrequency.Monthly))
            {
                task.Frequency = TaskFrequency.Monthly;
            }
            else if (IsTaskFrequency(task, TaskFrequency.Weekly))
            {
                // "Water plants every Monday" lands here: it holds no daily or monthly phrase, but
                // once lowercased it contains "every mon".
                task.Frequency = TaskFrequency.Weekly;
            }
            else if (IsTaskFrequency(task, TaskFrequency.Yearly))
            {
                task.Frequency = TaskFrequency.Yearly;
            }
            else
            {
                task.Frequency = TaskFrequency.None;
            }

            return task;
        }

        private TaskModel GetTaskDeadline(TaskModel task)
        {
            task.Deadline = TaskDeadline(task);
            return task;
        }

        /// <summary>
        /// Frequency is derived first, then the deadline, and the result is saved. Both overwrite
        /// whatever the task held, and the caller's object changes too.
        /// </summary>
        public bool Update(TaskModel task)
        {
            var success = TaskData.Update(GetTaskDeadline(GetTaskFrequency(task)));

            _logger.Log(TaskData.StatusMessage, Category.Debug, Priority.Low);
            StatusMessage = TaskData.StatusMessage;

            return success;
        }

        public TaskModel Get(uint taskID)
        {
            // 0 = goals placeholder
            if (taskID == 0) { return null; }
            return TaskData.Get(taskID);
        }

        public List<TaskModel> GetAll(uint goalID)
        {
            return TaskData.GetAll(goalID);
        }

        private bool IsTaskFrequency(TaskModel task, TaskFrequency frequency)
        {
            bool result = false;
            string[] keywords = null;

            switch (frequency)
            {
                case TaskFrequency.Daily:
                    keywords = DailyKeyWords;
                    break;
                case TaskFrequency.Weekly:
                    keywords = WeeklyKeyWords;
                    break;
                case TaskFrequency.Monthly:
                    keywords = MonthlyKeyWords;
                    break;
                case TaskFrequency.Yearly:
                    keywords = YearlyKeyWords;
                    break;
                default:
                    break;
            }

            foreach (string keyword in keywords)
            {
                // A null or empty name never matches, so such a task ends up with frequency None.
                if (!string.IsNullOrEmpty(task.Name) && task.Name.ToLower().Contains(keyword.ToLower()))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        private DateTime TaskDeadline(TaskModel task)
        {
            // Default deadline is two days before the current moment. It is kept when the name has
            // no "by", has nothing after it, or has a word after it that doesn't parse.
            var twoDaysAgo = DateTime.Now + TimeSpan.FromDays(-2);
            var result = twoDaysAgo;
            if (!string.IsNullOrEmpty(task.Name))
            {
                // date are often formatted as follows:
                // 'by 10/31/2017'
                // 'by 11/1/2017'
                // 'by 11/2/2017'
                // 'by 11/1'
                // 'by Tue'
                // 'by today'

                // split the string based on space
                string[] array = task.Name.Split(' ');


                // Only the first "by" counts, and it must be a whole space-separated word in any
                // case, so "Bypass" or "by," don't match.
                int byIndex = -1;

                for (int i = 0; i < array.Length; i++)
                {
                    if (array[i].ToLower() == "by")
                    {
                        byIndex = i;
                        break;
                    }
                }

                if (byIndex > -1 && array.Length > (byIndex + 1))
                {
                    // Commas are stripped so a trailing comma doesn't block parsing.
                    // DateTime.TryParse uses the current culture, and a date-only word gives
                    // midnight of that day. A word like "tomorrow" fails and falls back to the
                    // two-days-ago default.
                    if (!DateTime.TryParse(array[byIndex + 1].Replace(",", string.Empty), out result))
                    {
                        result = twoDaysAgo;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Decides whether a task belongs on today's list in three stages, each tried only if the
        /// one before gave false: a date after "on" equal to today, then a date after "by" equal to
        /// today, then any TodayKeyWords phrase in the lowercased name.
        /// </summary>
        private bool IsTaskForToday(TaskModel task)
        {
            bool result = false;

            if (!string.IsNullOrEmpty(task.Name))
            {
                // date are often formatted as follows:
                // 'by 10/31/2017','on 10/31/2017'
                // 'by 10/31/2017', 'on 10/31/2017'
                // 'by 11/1/2017', 'on 11/1/2017'
                // 'by 11/2/2017', 'on 11/2/2017'
                // 'by 11/1', 'on 11/1'
                // 'by Tue', 'on Tue'
                // 'by today', 'on today'

                // split the string based on space
                string[] array = task.Name.Split(' ');


                int onIndex = -1;

                for (int i = 0; i < array.Length; i++)
                {
                    if (array[i].ToLower() == "on")
                    {
                        onIndex = i;
                        break;
                    }
                }

                if (onIndex > -1 && array.Length > (onIndex + 1))
                {
                    // If the word right after "on" doesn't parse as it stands, the word after it
                    // is tried instead, so a leading weekday word that fails to parse is skipped.
                    // The chosen word is then parsed again with commas removed.
                    int j = onIndex + 1;
                    DateTime d;
                    if (!DateTime.TryParse(array[onIndex + 1], out d))
                    {
                        j = onIndex + 2;
                    }

                    bool isParsed = false;
                    if (array.Length > j)
                    {
                        isParsed = DateTime.TryParse(array[j].Replace(",", string.Empty), out d);
                    }

                    // Only the date parts are compared, so the time of day is ignored; a past or
                    // future date gives false.
                    result = isParsed && d.Date == DateTime.Today;
                }

                if (!result)
                {
                    int byIndex = -1;

                    for (int i = 0; i < array.Length; i++)
                    {
                        if (array[i].ToLower() == "by")
                        {
                            byIndex = i;
                            break;
                        }
                    }

                    // Uses the same two-word lookahead as for "on", applied to the first "by".
                    if (byIndex > -1 && array.Length > (byIndex + 1))
                    {
                        int index = byIndex + 1;
                        DateTime d;

                        if (!DateTime.TryParse(array[byIndex + 1], out d))
                        {
                            index = byIndex + 2;
                        }

                        bool isParsed = false;
                        if (array.Length > index)
                        {
                            isParsed = DateTime.TryParse(array[index].Replace(",", string.Empty), out d);
                        }

                        result = isParsed && d.Date == DateTime.Today;
                    }
                }

                if (!result)
                {
                    foreach (string keyword in TodayKeyWords)
                    { 
                        // This is a plain substring test on the lowercased name, so "finish report
                        // tonight" matches "tonight" with no date at all.
                        if (task.Name.ToLower().Contains(keyword))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the goal's tasks filtered by frequency. For Daily, the goal's full task list is
        /// merged in through AddTodayTasks before sorting.
        /// </summary>
        public List<TaskModel> GetTasks(uint goalID, TaskFrequency frequency)
        {
            TaskList list = TaskData.LoadTasks(goalID, frequency);
            if (frequency == TaskFrequency.Daily)
            {
                // need to make sure that 'by' and 'on' tasks will also show up on 
                // the daily tasks list
                TaskList allList = TaskData.LoadTasks(goalID);
                AddTodayTasks(allList, ref list);
            }

            // Sorting comes after the merge, so added tasks are placed by Position among the
            // filtered ones.
            return list.Tasks.OrderBy(t => t.Position).ToList();
        }

        /// <summary>
        /// Same as the goal-scoped overload but across all goals.
        /// </summary>
        public List<TaskModel> GetTasks(TaskFrequency frequency)
        {
            var list = TaskData.LoadTasks(frequency);
            if (frequency == TaskFrequency.Daily)
            {
                // need to make sure that 'by' and 'on' tasks will also show up on 
                // the daily tasks list
                TaskList allList = TaskData.LoadTasks();
                AddTodayTasks(allList, ref list);
            }

            return list.Tasks.OrderBy(t => t.Position).ToList();
        }

        /// <summary>
        /// Adds each task from allTaskList that todayTaskList doesn't already hold and that is
        /// either marked for today or has a deadline date at least one day after today. A deadline
        /// tomorrow gives a difference of 1 day and is added. A deadline today gives 0 and is added
        /// only if IsTaskForToday accepts it. The two-days-ago default gives -2 and never passes
        /// the deadline test.
        /// </summary>
        private void AddTodayTasks(TaskList allTaskList, ref TaskList todayTaskList)
        {
            foreach (var task in allTaskList.Tasks)
            {
                // note: 'name' will always contain the word "by" if there is a date parameter
                var taskByDate = TaskDeadline(task);
                // Tasks the filtered list already holds, as judged by List.Contains, are skipped
                // so they aren't added twice.
                if (todayTaskList.Tasks.Contains(task))
                {
                    continue;
                }

                if (IsTaskForToday(task) || ((taskByDate.Date - DateTime.Now.Date) >= TimeSpan.FromDays(1)))
                {
                    todayTaskList.Tasks.Add(task);
                }
            }
        }
        #endregion Public Methods
    }
}
