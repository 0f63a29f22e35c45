/*
 * Handles goal create, insert, delete, update, lookup and title operations by passing them to the
 * static GoalData store. After each write it logs GoalData's status text at debug level and copies
 * it into the static StatusMessage. Cut and Paste work as a pair: Cut keeps the goal and its tasks
 * in instance fields and deletes the goal, and a later Paste re-inserts the goal at a new position
 * and points the saved tasks at the new goal ID. MEF exports the class as IGoalService and
 * supplies the logger and event aggregator through the importing constructor.
 */
using SELBENOR.Goals.DataAccess;
using SELBENOR.Goals.Infrastructure.Interfaces;
using SELBENOR.Goals.Infrastructure.Models;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.PubSubEvents;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace SELBENOR.Goals.Services
{
    [Export(typeof (IGoalService))]
    public class GoalService : IGoalService
    {
        #region Readonly Public Properties

        /// <summary>
        /// Static, so it holds the message from the latest write by any GoalService instance, not
        /// just this one.
        /// </summary>
        public static string StatusMessage { get; private set; }

        #endregion Readonly Public Properties

        #region Private Fields

        private readonly ILoggerFacade _logger;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Goal and tasks saved by Cut. Both stay set until a Paste whose Insert succeeds, so a
        /// failed Paste can be retried.
        /// </summary>
        private GoalModel _cutGoal;
        private List<TaskModel> _cutTasks;

        #endregion Private Fields

        #region Public Constructors

        [ImportingConstructor]
        public GoalService(IEventAggregator eventAggregator, ILoggerFacade logger)
        {
            this._logger = logger;
            this._eventAggregator = eventAggregator;
        }

        #endregion Public Constructors

        #region Public Methods

        public bool Create(GoalModel goal, out uint goalID)
        {
            var success = GoalData.Add(goal, out goalID);

            _logger.Log(GoalData.StatusMessage, Category.Debug, Priority.Low);
            StatusMessage = GoalData.StatusMessage;

            return success;
        }

        public bool Insert(uint position, out uint goalID)
        {
            var success = GoalData.Insert(position, out goalID);

            _logger.Log(GoalData.StatusMessage, Category.Debug, Priority.Low);
            StatusMessage = GoalData.StatusMessage;

            return success;
        }

        public void Delete(uint goalID)
        {
            GoalData.Delete(goalID);

            _logger.Log(GoalData.StatusMessage, Category.Debug, Priority.Low);
            StatusMessage = GoalData.StatusMessage;
        }

        public bool Update(GoalModel goal)
        {
            var success = GoalData.Update(goal);

            _logger.Log(GoalData.StatusMessage, Category.Debug, Priority.Low);
            StatusMessage = GoalData.StatusMessage;

            return success;
        }

        public void Cut(uint goalID)
        {
            // The goal and its tasks are read before the delete so that Paste can rebuild them
            // afterward.
            _cutGoal = GoalData.Get(goalID);
            _cutTasks = TaskData.GetAll(goalID);
            GoalData.Delete(goalID);

            _logger.Log(GoalData.StatusMessage, Category.Debug, Priority.Low);
            StatusMessage = GoalData.StatusMessage;
        }

        public bool Paste(uint position, out uint goalID)
        {
            goalID = 0;
            var success = false;

            if (_cutGoal == null)
            {
                return success;
            }

            // Insert creates the new record and yields its ID, and Update then writes the cut
            // goal's data into it, also logging and setting StatusMessage. The stored position is
            // one more than the argument, so pasting at 2 saves Position 3.
            if (GoalData.Insert(position, out goalID))
            {
                _cutGoal.ID = goalID;
                _cutGoal.Position = position + 1;
                success = Update(_cutGoal);
                _cutGoal = null;
                _logger.Log(GoalData.StatusMessage, Category.Debug, Priority.Low);

                // Tasks are given the new goal ID with TaskData.Update rather than inserted, and
                // their results don't affect the returned success.
                if (_cutTasks != null)
                {
                    foreach (var task in _cutTasks)
                    {
                        task.GoalID = goalID;
                        TaskData.Update(task);
                        _logger.Log(TaskData.StatusMessage, Category.Debug, Priority.Low);
                    }
                    _cutTasks.Clear();
                    _cutTasks = null;
                }
            }

            return success;
        }

        public GoalModel Get(uint goalID)
        {
            // 0 = goals placeholder
            if (goalID == 0) { return null; }
            return GoalData.Get(goalID);
        }

        public List<GoalModel> GetAll()
        {
            return GoalData.GetAll();
        }

        public string GetTitle()
        {
            return GoalData.GetTitle();
        }

        public bool UpdateTitle(string title)
        {
            return GoalData.UpdateTitle(title);
        }

        #endregion Public Methods
    }
}
