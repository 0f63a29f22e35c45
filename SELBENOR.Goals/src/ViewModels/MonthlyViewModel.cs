/*
 * Builds the monthly task list once, in the constructor, by asking the task service for Monthly
 * tasks. Each task is wrapped in a GlobalTaskViewModel that shares this instance's aggregator,
 * logger and services. Nothing here reloads the list later, so changes reach it only through the
 * wrappers or by replacing Tasks.
 */
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using static SELBENOR.Goals.Infrastructure.Constants;
using SELBENOR.Goals.Infrastructure.Interfaces;
using SELBENOR.Goals.Infrastructure.Models;
using SELBENOR.Goals.Modules.Goals.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

namespace SELBENOR.Goals.ViewModels
{
    [Export(typeof(MonthlyViewModel))]
    public class MonthlyViewModel : BindableBase
    {
        #region Private Members

        private readonly IEventAggregator _eventAggregator;
        private readonly ILoggerFacade _logger;
        private readonly ITaskService _taskService;
        private readonly IGoalService _goalService;
        private ObservableCollection<GlobalTaskViewModel> _tasks = new ObservableCollection<GlobalTaskViewModel>();

        #endregion

        #region Constructor
        [ImportingConstructor]
        public MonthlyViewModel(IEventAggregator eventAggregator, IGoalService goalService, ITaskService taskService, ILoggerFacade logger)
            :base()
        {
            _logger = logger;
            _eventAggregator = eventAggregator;
            _goalService = goalService;
            _taskService = taskService;

            LoadTasks();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Replacing the collection raises a change notification; Clear and Add on the existing
        /// collection notify through ObservableCollection instead.
        /// </summary>
        public ObservableCollection<GlobalTaskViewModel> Tasks
        {
            get { return _tasks; }
            set
            {
                _tasks = value;
                OnPropertyChanged(() => Tasks);
            }
        }
        #endregion

        #region Private Methods
        private void LoadTasks()
        {
            List<TaskModel> tasks = _taskService.GetTasks(TaskFrequency.Monthly);

            // A null result leaves the current collection untouched, while an empty list clears
            // it.
            if (tasks != null)
            {
                Tasks.Clear();

                foreach (TaskModel t in tasks)
                {
                    // One wrapper per model, in the order the service returns them.
                    GlobalTaskViewModel tvm = new GlobalTaskViewModel(_eventAggregator, _logger, _goalService, _taskService, t);
                    Tasks.Add(tvm);
                }
            }
        }
        #endregion
    }
}
