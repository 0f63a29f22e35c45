/*
 * Shows a short message of encouragement for four seconds whenever a task or goal is reported as
 * marked through the event aggregator. Both subscribed handlers pick a random line from the
 * matching static list and set CongratsText. They then raise IsShowCongrats and start a single
 * DispatcherTimer, created on first use, whose first tick hides the message and stops itself.
 * Events with any status other than Complete are ignored, so unmarking shows nothing.
 */
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using SELBENOR.Goals.Infrastructure.Events;
using SELBENOR.Goals.Infrastructure.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Threading;

namespace SELBENOR.Goals.ViewModels
{
    [Export]
    public class FooterViewModel : BindableBase
    {
        #region Private Members
        private readonly IEventAggregator _eventAggregator;
        private readonly ILoggerFacade _logger;

        /// <summary>
        /// Bound visibility flag for the message: the handlers set it true and the timer tick sets
        /// it false.
        /// </summary>
        private bool _isShowCongrats;
        private string _congratsText;
        /// <summary>
        /// Created on the first marked event rather than in the constructor, then reused for every
        /// later message.
        /// </summary>
        private DispatcherTimer _congratTimer;
        private Random _congratsRandomizer = new Random();

        /// <summary>
        /// Static, so the handlers of every instance share one lock; it stops the null check and
        /// CreateTimer from running twice at once.
        /// </summary>
        private static object _lock = new object();
        #endregion

        #region Constructor
        [ImportingConstructor]
        public FooterViewModel(IEventAggregator eventAggregator, ILoggerFacade logger)
        {
            _logger = logger;
            _eventAggregator = eventAggregator;

            //Subscription
            _eventAggregator.GetEvent<TaskMarkedEvent>().Subscribe(OnTaskMarkedEvent);
            _eventAggregator.GetEvent<GoalMarkedEvent>().Subscribe(OnGoalMarkedEvent);
        }

        #endregion

        #region Properties
        
        public bool IsShowCongrats 
        {
            get { return _isShowCongrats; }
            set 
            {
                _isShowCongrats = value;
                OnPropertyChanged(() => IsShowCongrats);
            }
        }

        public string CongratsText 
        {
            get { return _congratsText; }
            set
            { 
                _congratsText = value;
                OnPropertyChanged(() => CongratsText);
            }
        }
        #endregion

        private void CreateTimer()
        {
            _congratTimer = new DispatcherTimer();
            _congratTimer.Tick += _congratTimer_Tick;
            // Four seconds; the tick handler stops the timer, so each Start produces one tick.
            _congratTimer.Interval = new TimeSpan(0,0,4);
        }

        private void _congratTimer_Tick(object sender, EventArgs e)
        {
            IsShowCongrats = false;
            _congratTimer.Stop();
        }

        /// <summary>
        /// Shared by all instances; task events pick from this list.
        /// </summary>
        private static List<string> _congratsTask = new List<string>{
            "Good job!",
            "Keep it up!",
            "Way to go!",
            "An action a day keeps failure away",
            "A step closer to your goal",
            "A journey of a thousand miles starts with a single step"
        };

        /// <summary>
        /// Goal events pick from this list; it has four entries, so the valid indices are 0 to 3.
        /// </summary>
        private static List<string> _congratsGoal = new List<string>{
            "Awesome!",
            "Goal accomplished!",
            "What's your next higher goal?",
            "You've done it.  How does it feel?"
        };

        private string GetTaskCongratsText()
        {
            // The upper bound is exclusive: with six entries, Next returns 0 to 5, which is always
            // a valid index.
            int rand = _congratsRandomizer.Next(0,_congratsTask.Count);
            return _congratsTask[rand];
        }

        private string GetGoalCongratsText()
        {
            int rand = _congratsRandomizer.Next(0, _congratsGoal.Count);
            return _congratsGoal[rand];
        }

        #region Subscribed Events
        private void OnTaskMarkedEvent(TaskEventArg arg)
        {
            if (arg.Task.Status == Status.Complete)
            {
                lock (_lock)
                {
                    if (_congratTimer == null)
                    {
                        CreateTimer();
                    }

                    // The text is set before the flag, so the new message is already in place when
                    // it becomes visible.
                    CongratsText = GetTaskCongratsText();
                    IsShowCongrats = true;
                    _congratTimer.Start();
                }
            }
        }

        private void OnGoalMarkedEvent(GoalEventArg arg)
        {
            if (arg.Goal.Status == Status.Complete)
            {
                lock (_lock)
                {
                    if (_congratTimer == null)
                    {
                        CreateTimer();
                    }

                    CongratsText = GetGoalCongratsText();
                    IsShowCongrats = true;
                    _congratTimer.Start();
                }
            }
        }
        #endregion
    }
}
