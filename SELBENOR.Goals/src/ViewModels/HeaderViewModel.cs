/*
 * Drives the header: an editable title kept in step with the goal service, five mutually exclusive
 * schedule toggles that navigate MainRegion, and a help command. Selecting a toggle clears the
 * others while _requireLoadTasks is off, so only the chosen view is requested. Clearing the
 * selected toggle directly sends the region back to the goals page. The help command reads a flag
 * updated by HelpViewActiveEvent, which the help view model publishes as it is shown and left. The
 * region manager arrives by field import after construction, so only setters and commands use it.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using SELBENOR.Goals.Infrastructure.Events;
using SELBENOR.Goals.Infrastructure.Interfaces;
using SELBENOR.Goals.Infrastructure.Models;
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace SELBENOR.Goals.ViewModels
{
    [Export(typeof(HeaderViewModel))]
    public class HeaderViewModel : BindableBase
    {
        #region Private Members
        private readonly IEventAggregator _eventAggregator;
        private readonly ILoggerFacade _logger;
        private readonly IGoalService _goalService;

        private static Uri DailyViewUri = new Uri("/DailyView", UriKind.Relative);
        private static Uri WeeklyViewUri = new Uri("/WeeklyView", UriKind.Relative);
        private static Uri MonthlyViewUri = new Uri("/MonthlyView", UriKind.Relative);
        private static Uri YearlyViewUri = new Uri("/YearlyView", UriKind.Relative);
        private static Uri NoScheduleViewUri = new Uri("/NonRecurringView", UriKind.Relative);
        private static Uri GoalsPageViewUri = new Uri("/GoalsPageView", UriKind.Relative);
        /// <summary>
        /// Public because the help view model compares navigation targets against it.
        /// </summary>
        public static Uri HelpViewUri = new Uri("/HelpView", UriKind.Relative);
        /// <summary>
        /// Mirrors whether the help view is currently shown; only HelpViewActiveEvent changes it.
        /// </summary>
        private bool _isHelpActive = false;
   
        /// <summary>
        /// MEF fills this after the constructor runs, so the constructor must not navigate.
        /// </summary>
        [Import]
        private IRegionManager _regionManager;
        private string _title;
        private bool _isDaily;
        private bool _isWeekly;
        private bool _isMonthly;
        private bool _isYearly;
        private bool _isNoSchedule;
        /// <summary>
        /// While this is false, a toggle set to false does not navigate; each selecting setter
        /// turns it off while clearing the other toggles and back on afterwards.
        /// </summary>
        private bool _requireLoadTasks = true;
        #endregion

        #region Constructor
        [ImportingConstructor]
        public HeaderViewModel(IEventAggregator eventAggregator, ILoggerFacade logger, IGoalService goalService)
        {
            _logger = logger;
            _eventAggregator = eventAggregator;
            _goalService = goalService;

            // Goes through the setter, so the value just read is also written back through
            // UpdateTitle.
            Title = _goalService.GetTitle();

            //Command
            HelpCommand = new DelegateCommand<object>(OnHelpCommand, CanHelpCommand);

            //Subscription
            _eventAggregator.GetEvent<LoadGoalsTitleEvent>().Subscribe(OnLoadGoalsTitleEvent);
            _eventAggregator.GetEvent<HelpViewActiveEvent>().Subscribe(OnHelpViewActiveEvent);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Every assignment, whether from the view, the constructor or the title event, is
        /// persisted through UpdateTitle, even when the value is unchanged.
        /// </summary>
        public string Title
        { 
            get { return _title; }
            set 
            {
                _title = value;
                OnPropertyChanged(() => Title);
                _goalService.UpdateTitle(value);
            }
        }
        public bool IsDaily
        {
            get { return _isDaily; }
            set
            {
                _isDaily = value;
                OnPropertyChanged(() => IsDaily); 
                
                // Example: with Weekly selected, choosing Daily sets IsWeekly to false while the
                // flag is off, so Weekly's setter skips its goals-page request and only DailyView
                // is requested. Without the guard, the region would first be sent to the goals
                // page.
                if (value)
                {
                    _requireLoadTasks = false;
                    IsWeekly = false;
                    IsMonthly = false;
                    IsYearly = false;
                    IsNoSchedule = false;
                    _requireLoadTasks = true;
                    _regionManager.RequestNavigate("MainRegion", DailyViewUri);
                }
                else
                {
                    // The flag is on here only when this toggle is cleared directly, leaving no
                    // schedule chosen, so the region shows the goals page.
                    if (_requireLoadTasks)
                    {
                        _regionManager.RequestNavigate("MainRegion", GoalsPageViewUri);
                    }
                }
            }
        }
        public bool IsWeekly
        {
            get { return _isWeekly; }
            set 
            {
                _isWeekly = value;
                OnPropertyChanged(() => IsWeekly);
                
                if (value)
                {
                    // Same guard as in IsDaily: clearing the other toggles must not trigger their
                    // goals-page navigation.
                    _requireLoadTasks = false;
                    IsDaily = false;
                    IsMonthly = false;
                    IsYearly = false;
                    IsNoSchedule = false;
                    _requireLoadTasks = true;
             
                    _regionManager.RequestNavigate("MainRegion", WeeklyViewUri);
                }
                else
                {
                    if (_requireLoadTasks)
                    {
                        _regionManager.RequestNavigate("MainRegion", GoalsPageViewUri);
                    }
                }
            }
        }
        public bool IsMonthly
        {
            get { return _isMonthly; }
            set 
            { 
                _isMonthly = value;
                OnPropertyChanged(() => IsMonthly);
                
                if (value)
                {
                    _requireLoadTasks = false;
                    IsDaily = false;
                    IsWeekly = false;
                    IsYearly = false;
                    IsNoSchedule = false;
                    _requireLoadTasks = true;
            
                    _regionManager.RequestNavigate("MainRegion", MonthlyViewUri);
                }
                else
                {
                    if (_requireLoadTasks)
                    {
                        _regionManager.RequestNavigate("MainRegion", GoalsPageViewUri);
                    }
                }
            }
        }

        public bool IsYearly
        {
            get { return _isYearly; }
            set 
            { 
                _isYearly = value;
                OnPropertyChanged(() => IsYearly);
                if (value)
                {
                    _requireLoadTasks = false;
                    IsDaily = false;
                    IsWeekly = false;
                    IsMonthly = false;
                    IsNoSchedule = false;
                    _requireLoadTasks = true;
                
                    _regionManager.RequestNavigate("MainRegion", YearlyViewUri);
                }
                else
                {
                    if (_requireLoadTasks)
                    {
                        _regionManager.RequestNavigate("MainRegion", GoalsPageViewUri);
                    }
                }
            }
        }
        public bool IsNoSchedule
        {
            get { return _isNoSchedule; }
            set 
            { 
                _isNoSchedule = value;
                OnPropertyChanged(() => IsNoSchedule);
                if (value)
                {
                    _requireLoadTasks = false;
                    IsDaily = false;
                    IsWeekly = false;
                    IsMonthly = false;
                    IsYearly = false;
                    _requireLoadTasks = true;
                    _regionManager.RequestNavigate("MainRegion", NoScheduleViewUri);
                }
                else
                {
                    if (_requireLoadTasks)
                    {
                        _regionManager.RequestNavigate("MainRegion", GoalsPageViewUri);
                    }
                }
            }
        }
        #endregion

        #region Subscribed Event Handler

        /// <summary>
        /// Assigning through the setter both refreshes the binding and persists the received title.
        /// </summary>
        private void OnLoadGoalsTitleEvent(GoalTitleEventArg arg)
        {
            Title = arg.Title;
        }

        #endregion

        #region Commands
        public ICommand HelpCommand { get; private set; }
        /// <summary>
        /// Always true, so the help command is never disabled.
        /// </summary>
        private bool CanHelpCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Acts as a toggle: when help is not shown it opens HelpView, otherwise it goes to the
        /// goals page rather than back to the previous schedule view.
        /// </summary>
        private void OnHelpCommand(object arg)
        {
            if (!_isHelpActive)
            {
                _regionManager.RequestNavigate("MainRegion", HelpViewUri);
            }
            else
            {
                _regionManager.RequestNavigate("MainRegion", GoalsPageViewUri);
            }
        }

        /// <summary>
        /// Receives true when the help view is navigated to and false when it is left, which keeps
        /// the command's direction correct.
        /// </summary>
        private void OnHelpViewActiveEvent(HelpEventArg arg)
        {
            _isHelpActive = arg.IsHelpViewActive;
        }
        #endregion
    }
}
