/*
 * Holds the daily tasks as a bindable collection of task view models. MEF builds it through the
 * importing constructor, which stores the four services and loads the tasks at once. The list is
 * therefore filled before any view binds to it. Each task model is wrapped in a
 * GlobalTaskViewModel that receives the same services.
 */
using Microsoft.Practices.Prism.Commands;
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
using System.Windows;

namespace SELBENOR.Goals.ViewModels
{
    /// <summary>
    /// The Daily View View Model.
    /// </summary>
    [Export(typeof(DailyViewModel))]
    public class DailyViewModel : BindableBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="eventAggregator">Event aggregator.</param>
        /// <param name="goalService">Goal service.</param>
        /// <param name="taskService">Task service.</param>
        /// <param name="logger">Logger instance.</param>
        [ImportingConstructor]
        public DailyViewModel(
            IEventAggregator eventAggregator,
            IGoalService goalService,
            ITaskService taskService,
            ILoggerFacade logger)
        {
            _logger = logger;
            _eventAggregator = eventAggregator;
            _goalService = goalService;
            _taskService = taskService;

            // The fields must be assigned before this call, because LoadTasks uses the task
            // service and passes every service to each wrapper.
            LoadTasks();
        }

        /// <summary>
        /// Gets or sets the list of tasks.
        /// </summary>
        public ObservableCollection<GlobalTaskViewModel> Tasks
        {
            get { return _tasks; }
            set
            {
                _tasks = value;
                // Raising the notification lets bindings switch to a replacement collection.
                // LoadTasks does not replace the collection and only changes the contents of the
                // existing one.
                OnPropertyChanged(() => Tasks);
            }
        }

        private void LoadTasks()
        {
            List<TaskModel> tasks = _taskService.GetTasks(TaskFrequency.Daily);

            // A null result leaves the current list unchanged, while an empty list clears it.
            if (tasks != null)
            {
                // Clearing first stops a repeated load from duplicating entries. This relies on
                // Tasks not being null, which holds unless a caller has set it to null.
                Tasks.Clear();

                foreach (TaskModel task in tasks)
                {
                    // Each wrapper gets the same event aggregator, logger and services as this
                    // view model, along with its own task model.
                    GlobalTaskViewModel newTask = new GlobalTaskViewModel(_eventAggregator, _logger, _goalService, _taskService, task);

                    Tasks.Add(newTask);
                }
            }
        }

        #region Private Members

        private readonly IEventAggregator _eventAggregator;
        private readonly ILoggerFacade _logger;
        private readonly ITaskService _taskService;
        private readonly IGoalService _goalService;
        /// <summary>
        /// The collection is created here so LoadTasks can clear it and add to it while the
        /// constructor is still running.
        /// </summary>
        private ObservableCollection<GlobalTaskViewModel> _tasks = new ObservableCollection<GlobalTaskViewModel>();
        #endregion
    }
}
