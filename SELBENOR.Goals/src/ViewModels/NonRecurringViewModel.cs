/*
 * Builds the list of unscheduled tasks, the ones the task service returns for TaskFrequency.None,
 * once in the constructor. Each model is wrapped in a GlobalTaskViewModel given this instance's
 * aggregator, logger and services, and the wrappers are bound through Tasks. Nothing here reloads
 * the list afterwards.
 */
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using static SELBENOR.Goals.Infrastructure.Constants;
using SELBENOR.Goals.Infrastructure.Events;
using SELBENOR.Goals.Infrastructure.Interfaces;
using SELBENOR.Goals.Infrastructure.Models;
using SELBENOR.Goals.Modules.Goals.ViewModels;
using SELBENOR.Goals.Modules.Goals.Views;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

namespace SELBENOR.Goals.ViewModels
{
    [Export(typeof(NonRecurringViewModel))]
    public class NonRecurringViewModel : BindableBase
    {
        #region Private Members

        private readonly IEventAggregator _eventAggregator;
        private readonly ILoggerFacade _logger;
        private readonly ITaskService _taskService;
        private readonly IGoalService _goalService;
        /// <summary>
        /// Starts empty and LoadTasks fills it in place, so bindings already made to it stay valid.
        /// </summary>
        private ObservableCollection<GlobalTaskViewModel> _tasks = new ObservableCollection<GlobalTaskViewModel>();

        #endregion

        #region Constructor
        [ImportingConstructor]
        public NonRecurringViewModel(IEventAggregator eventAggregator, IGoalService goalService, ITaskService taskService, ILoggerFacade logger)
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
            List<TaskModel> tasks = _taskService.GetTasks(TaskFrequency.None);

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
