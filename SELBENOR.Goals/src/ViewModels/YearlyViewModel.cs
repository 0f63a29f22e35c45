/*
 * Builds the bindable list of yearly recurring tasks. The MEF-composed constructor stores the
 * event aggregator, logger and goal and task services, then loads at once. Loading asks the task
 * service for yearly tasks and wraps each one in a GlobalTaskViewModel that gets those same four
 * dependencies.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using static SELBENOR.Goals.Infrastructure.Constants;
using SELBENOR.Goals.Infrastructure.Interfaces;
using SELBENOR.Goals.Modules.Goals.ViewModels;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;

namespace SELBENOR.Goals.ViewModels
{
    [Export(typeof(YearlyViewModel))]
    public class YearlyViewModel : BindableBase
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ILoggerFacade _logger;

        private readonly ITaskService _taskService;
        private readonly IGoalService _goalService;
        
        private ObservableCollection<GlobalTaskViewModel> _tasks = new ObservableCollection<GlobalTaskViewModel>();

        [ImportingConstructor]
        public YearlyViewModel(IEventAggregator eventAggregator, IGoalService goalService, ITaskService taskService, ILoggerFacade logger)
        {
            _logger = logger;
            _eventAggregator = eventAggregator;
            _goalService = goalService;
            _taskService = taskService;
            // This call must come after every field is assigned, since each wrapped item gets
            // these fields.
            LoadTasks();
        }

        public ObservableCollection<GlobalTaskViewModel> Tasks
        {
            get { return _tasks; }
            set
            {
                _tasks = value;
                // Swapping in a new collection raises this notification; Clear and Add in
                // LoadTasks are reported by the collection itself.
                OnPropertyChanged(() => Tasks);
            }
        }

        private void LoadTasks()
        {
            var tasks = _taskService.GetTasks(TaskFrequency.Yearly);

            // A null result leaves the current list as it is, while an empty result clears it.
            if (tasks != null)
            {
                Tasks.Clear();
                foreach (var task in tasks)
                {
                    var taskVM = new GlobalTaskViewModel(_eventAggregator, _logger, _goalService, _taskService, task);
                    Tasks.Add(taskVM);
                }
            }
        }

    }
}
