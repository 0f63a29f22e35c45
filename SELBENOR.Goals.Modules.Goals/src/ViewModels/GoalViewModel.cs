/*
 * Presents one goal and its ordered task list. It keeps the list in step with storage through
 * IGoalService and ITaskService, and with other view-models through the event aggregator. The
 * constructor loads the tasks. Task rows publish insert, delete and mark events, and this class
 * filters them by goal ID and shifts the 1-based positions of its rows to match. Completion flows
 * both ways: a task mark can complete or reopen the goal, and a direct goal mark is published as
 * GoalMarkedEvent for the task rows, with _isGoalEvent keeping the first from causing the second.
 * Five frequency flags replace the full list with a filtered one, and setting any of them true
 * clears the rest.
 */
namespace SELBENOR.Goals.Modules.Goals.ViewModels
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;

	using Microsoft.Practices.Prism.Logging;
	using Microsoft.Practices.Prism.Mvvm;
	using Microsoft.Practices.Prism.PubSubEvents;

	using Common.Logging;

	using static SELBENOR.Goals.Infrastructure.Constants;
	using SELBENOR.Goals.Infrastructure.Events;
	using SELBENOR.Goals.Infrastructure.Interfaces;
	using SELBENOR.Goals.Infrastructure.Models;

	public class GoalViewModel : BindableBase
	{
		private readonly IEventAggregator  _eventAggregator;
		private readonly ILoggerFacade     _logger;
		private readonly IGoalService      _goalService;
		private readonly ITaskService      _taskService;

		private GoalModel  _goal;
		/// <summary>
		/// Stays true except while OnTaskMarkedEvent runs; the IsGoalComplete setter checks it to
		/// decide whether to publish GoalMarkedEvent.
		/// </summary>
		private bool       _isGoalEvent         = true;

		/// <summary>
		/// Frequency filters: setting one true shows only tasks of that frequency and sets the
		/// others false, so no more than one is true at a time.
		/// </summary>
		private bool          _isDaily                 = false;
		private bool          _isWeekly                = false;
		private bool          _isMonthly               = false;
		private bool          _isYearly                = false;
		private bool          _isNoSchedule            = false;

		private bool          _goalMenuPanelVisible    = true;

		/// <summary>
		/// The insert and delete handlers treat the row at index i as the task at position i + 1.
		/// </summary>
		private ObservableCollection<TaskViewModel>   _tasks                = new ObservableCollection<TaskViewModel>();
		private bool          _isTaskListExpanded      = true;
		/// <summary>
		/// Set false by a filter setter while it clears the other filters, so their setters do not
		/// reload the full list over the filtered one.
		/// </summary>
		private bool          _requireLoadTasks        = true;

		#region Constructors

		public GoalViewModel(IEventAggregator eventAggregator, ILoggerFacade logger, IGoalService goalService, ITaskService taskService, GoalModel goal)
		{
			_logger           = logger;
			_eventAggregator  = eventAggregator;
			_goalService      = goalService;
			_taskService      = taskService;

			this.Goal               = goal;	// IsGoalComplete reads the loaded status; setting it here would save the goal and publish GoalMarked.

			// Subscribe to events
			eventAggregator.GetEvent<InsertTaskEvent>().Subscribe(this.OnInsertTaskEvent);
			eventAggregator.GetEvent<DeleteTaskEvent>().Subscribe(this.OnDeleteTaskEvent);
			eventAggregator.GetEvent<TaskMarkedEvent>().Subscribe(this.OnTaskMarkedEvent);

			// Init the list of the corresponding Tasks
			this.LoadTasks(goal.ID);
		}

		/// <summary>
		/// Replaces the rows with every task of the goal. A null result leaves the rows untouched,
		/// and an empty one leaves a single new blank task, so the goal still shows a row.
		/// </summary>
		private void LoadTasks(uint goalID)
		{
			List<TaskModel>  taskList  = _taskService.GetAll(goalID);

			if (taskList != null)
			{
				this.Tasks.Clear();

				if (taskList.Count == 0)
				{
					this.InsertFirstEmptyTask(goalID);

					return;
				}

				foreach (TaskModel task in taskList)
				{
					TaskViewModel  taskVM  = new TaskViewModel(_eventAggregator, _logger, _taskService, task);
					this.Tasks.Add(taskVM);
				}
			}
		}

		/// <summary>
		/// Shows only the goal's tasks with the given frequency; unlike LoadTasks, an empty result
		/// leaves the list empty instead of creating a blank task.
		/// </summary>
		public void LoadTasksWithFrequency(TaskFrequency frequency)
		{
			List<TaskModel>  taskList  = _taskService.GetTasks(this.Goal.ID, frequency);

			if (taskList != null)
			{
				this.Tasks.Clear();

				foreach (TaskModel task in taskList)
				{
					TaskViewModel  taskVM  = new TaskViewModel(_eventAggregator, _logger, _taskService, task);
					this.Tasks.Add(taskVM);
				}
			}
		}

		/// <summary>
		/// Stores a blank task at position 1 and adds its row only if the service reports success;
		/// on failure the list stays empty and a debug message is logged.
		/// </summary>
		private void InsertFirstEmptyTask(uint goalID)
		{
			TaskModel task = new TaskModel
			{
				GoalID        = goalID,
				Position      = 1u,
				CreationTime  = DateTime.Now,
				Status        = Status.Created
			};

			uint  taskID;
			if (_taskService.Create(task, out taskID))
			{
				task.ID = taskID;           // Set the ID of newly created Task

				TaskViewModel taskVM = new TaskViewModel(_eventAggregator, _logger, _taskService, task);
				this.Tasks.Add(taskVM);

				return;
			}

			_logger.Log("Failed to create an empty task", Category.Debug, Priority.Medium);
		}

		#endregion

		#region CRUD

		/// <summary>
		/// Asks the goal service to add a goal at this goal's position, then publishes the stored
		/// goal so the page view-model inserts its row and shifts the later ones.
		/// </summary>
		public void InsertGoal()
		{
			uint goalID;
			_goalService.Insert(this.Goal.Position, out goalID);
			GoalModel goal = _goalService.Get(goalID);
			_eventAggregator.GetEvent<InsertGoalEvent>().Publish(new GoalEventArg(goal));
		}

		/// <summary>
		/// Removes every stored task of the goal before the goal itself, then publishes
		/// DeleteGoalEvent so the page removes the row at this goal's position.
		/// </summary>
		public void DeleteGoal()
		{
			foreach (TaskModel task in _taskService.GetAll(this.Goal.ID))
			{
				_taskService.Delete(task.ID);
			}

			this.Tasks.Clear();

			_goalService.Delete(this.Goal.ID);

			_eventAggregator.GetEvent<DeleteGoalEvent>().Publish(new GoalEventArg(this.Goal));
		}

		/// <summary>
		/// Leaves the storage side of the cut to the goal service and publishes the same
		/// DeleteGoalEvent as a delete, so the row leaves the page.
		/// </summary>
		public void CutGoal()
		{
			_goalService.Cut(this.Goal.ID);
			_eventAggregator.GetEvent<DeleteGoalEvent>().Publish(new GoalEventArg(this.Goal));
		}

		/// <summary>
		/// Publishes InsertGoalEvent only when the service reports that a goal was pasted at this
		/// goal's position.
		/// </summary>
		public void PasteGoal()
		{
			uint goalID;
			if (_goalService.Paste(this.Goal.Position, out goalID))
			{
				GoalModel goal = _goalService.Get(goalID);
				_eventAggregator.GetEvent<InsertGoalEvent>().Publish(new GoalEventArg(goal));
			}
		}

		#endregion

		#region Event Aggregator handles

		/// <summary>
		/// Turns off the first set frequency filter and reports whether any was set. Because the
		/// setters allow only one filter at a time, this removes all filtering, and the setter that
		/// was turned off reloads the full list from storage, which already holds the task change;
		/// callers then skip their own row edits. Example: with IsWeekly set, IsWeekly becomes
		/// false, LoadTasks runs, and true is returned.
		/// </summary>
		private bool ClearTaskListFilter()
		{
			// Read before any flag is cleared, since clearing one would change the answer.
			bool isAnyFilter = (this.IsDaily || this.IsWeekly || this.IsMonthly || this.IsYearly || this.IsNoSchedule);

			// This is a hack until the tasks frequency are dynamic.
			if (this.IsDaily || this.IsWeekly || this.IsMonthly || this.IsYearly || this.IsNoSchedule)
			{
				if (this.IsDaily)
				{
					this.IsDaily = false;
					return isAnyFilter;
				}
				if (this.IsWeekly)
				{
					this.IsWeekly = false;
					return isAnyFilter;
				}
				if (this.IsMonthly)
				{
					this.IsMonthly = false;
					return isAnyFilter;
				}
				if (this.IsYearly)
				{
					this.IsYearly = false;
					return isAnyFilter;
				}
				if (this.IsNoSchedule)
				{
					this.IsNoSchedule = false;
					return isAnyFilter;
				}
			}
			return isAnyFilter;
		}

		// Insert a task in the list based on position
		private void OnInsertTaskEvent(TaskEventArg arg)
		{
			// Make certain only the corresponding Goal will respond
			if (arg.Task.GoalID == this.Goal.ID)
			{
				// Ignore when a filter is applied
				if (!this.ClearTaskListFilter())
				{
					// Find all tasks with position greater than or equal
					// and increase the position
					foreach (TaskViewModel taskVM in this.Tasks)
					{
						// Example: rows at positions 1, 2, 3 and a new task at 2; the rows at 2
						// and 3 become 3 and 4, then the new row goes in at index 1.
						if (taskVM.Task.Position >= arg.Task.Position)
						{
							taskVM.TaskPosition++;
						}
					}

					// Insert the task at position
					this.Tasks.Insert((int)arg.Task.Position - 1, new TaskViewModel(_eventAggregator, _logger, _taskService, arg.Task));
					// Lets the task rows focus the new row, which they find by its goal and
					// position.
					_eventAggregator.GetEvent<InsertTaskCompleteEvent>().Publish(arg);
				}
			}
		}

		// Delete a task based on position
		private void OnDeleteTaskEvent(TaskEventArg arg)
		{
			// Make certain only the corresponding Goal will respond
			if (arg.Task.GoalID == this.Goal.ID)
			{
				// Ignore when a filter is applied
				if (!this.ClearTaskListFilter())
				{
					// Remove the task at position
					if (arg.Task.Position <= this.Tasks.Count)
					{
						// Positions are 1-based, so position 3 is index 2; a position past the end
						// removes nothing, but the later rows are still shifted.
						this.Tasks.RemoveAt((int)arg.Task.Position - 1);
					}

					// Find all tasks with position greater than
					// and decrease the position
					foreach (TaskViewModel taskVM in this.Tasks)
					{
						// Rows after the removed one move up by one, so positions stay contiguous
						// from 1.
						if (taskVM.Task.Position > arg.Task.Position)
						{
							taskVM.TaskPosition--;
						}
					}
				}

				// Make sure to have at least one Task
				if (this.Tasks.Count == 0)
				{
					// Runs after either branch, so the goal keeps at least one row after a delete.
					this.InsertFirstEmptyTask(this.Goal.ID);
				}

				// Deleting the last open task completes the goal; the setter saves it and, since
				// _isGoalEvent is true here, publishes GoalMarkedEvent.
				if (this.Tasks.All(t => t.Task.Status == Status.Complete))
				{
					this.IsGoalComplete = true;
				}
			}
		}

		/// <summary>
		/// Derives the goal's state from a task mark: a completed task completes the goal once
		/// every row is complete, and any other status reopens it.
		/// </summary>
		private void OnTaskMarkedEvent(TaskEventArg arg)
		{
			if (arg.Task.GoalID == this.Goal.ID)
			{
				// Keeps IsGoalComplete from publishing GoalMarkedEvent, which would make the task
				// rows overwrite their own states; the flag is restored afterwards.
				this._isGoalEvent = false;

				if (arg.Task.Status == Status.Complete)
				{
					// Only the rows currently shown are checked, so under a frequency filter the
					// shown subset decides.
					if (this.Tasks.All(t => t.Task.Status == Status.Complete))
					{
						this.IsGoalComplete = true;
					}
				}
				else
				{
					this.IsGoalComplete = false;
				}

				this._isGoalEvent = true;
			}
		}

		#endregion

		#region Properties

		public GoalModel Goal
		{
			get { return this._goal; }
			set
			{
				this._goal  = value;
				this.OnPropertyChanged(() => this.Goal);
			}
		}
		/// <summary>
		/// Each edit writes the whole goal back to storage.
		/// </summary>
		public string GoalName
		{
			get { return this.Goal.Name; }
			set
			{
				this.Goal.Name  = value;
				this.OnPropertyChanged(() => this.GoalName);

				_goalService.Update(this.Goal);
			}
		}

		/// <summary>
		/// Read from the goal's stored status. Setting it writes Complete or Created, saves the
		/// goal, and publishes GoalMarkedEvent only when _isGoalEvent allows it.
		/// </summary>
		public bool IsGoalComplete
		{
			get { return this.Goal.Status == Status.Complete; }
			set
			{
				this.Goal.Status = value ? Status.Complete : Status.Created;
				this.OnPropertyChanged(() => this.IsGoalComplete);

				_goalService.Update(this.Goal);

				// Only publish GoalMarked event when not caused by a TaskMarked event.
				if (this._isGoalEvent)
				{
					_eventAggregator.GetEvent<GoalMarkedEvent>().Publish(new GoalEventArg(this.Goal));
				}
			}
		}

		public bool        GoalMenuPanelVisible
		{
			get { return this._goalMenuPanelVisible; }
			set
			{
				this._goalMenuPanelVisible  = value;
				this.OnPropertyChanged(() => this.GoalMenuPanelVisible);
			}
		}

		public ObservableCollection<TaskViewModel>  Tasks
		{
			get { return this._tasks; }
			set
			{
				this._tasks  = value;
				this.OnPropertyChanged(() => this.Tasks);
			}
		}
		/// <summary>
		/// Each change is stored on the goal as its view state and saved, so the expanded state
		/// survives a reload.
		/// </summary>
		public bool IsTaskListExpanded
		{
			get { return this._isTaskListExpanded; }
			set
			{
				this._isTaskListExpanded  = value;
				this.OnPropertyChanged(() => this.IsTaskListExpanded);

				this.Goal.ViewState = value ? ViewState.Expanded : ViewState.Collapsed;

				_goalService.Update(this.Goal);
			}
		}

		/// <summary>
		/// Setting true loads the daily tasks, clears the other filters without letting them
		/// reload, and expands the list. Setting false, outside that clearing, reloads the full
		/// list. Example: setting IsDaily true while IsWeekly is set loads the daily tasks, and
		/// IsWeekly's setter then skips LoadTasks because _requireLoadTasks is false.
		/// </summary>
		public bool IsDaily
		{
			get { return this._isDaily; }
			set
			{
				this._isDaily = value;
				this.OnPropertyChanged(() => this.IsDaily);

				if (value)
				{
					this.LoadTasksWithFrequency(TaskFrequency.Daily);

					// Without this, each cleared filter's setter would call LoadTasks and replace
					// the daily list with the full one.
					this._requireLoadTasks  = false;

					// Uncheck the other filters.
					// Used _requireLoadTasks to avoid loading tasks list more than once.
					this.IsWeekly       = false;
					this.IsMonthly      = false;
					this.IsYearly       = false;
					this.IsNoSchedule   = false;

					this._requireLoadTasks  = true;

					// Also saves the goal as expanded, so the filtered rows are visible.
					this.IsTaskListExpanded = true;

					return;
				}

				// True when the false value comes from ClearTaskListFilter or from the user
				// unchecking the filter, both of which restore the full list.
				if (this._requireLoadTasks)
				{
					this.LoadTasks(this.Goal.ID);
				}
			}
		}

		/// <summary>
		/// Same pattern as IsDaily, for weekly tasks.
		/// </summary>
		public bool IsWeekly
		{
			get { return this._isWeekly; }
			set
			{
				this._isWeekly = value;
				this.OnPropertyChanged(() => this.IsWeekly);

				if (value)
				{
					this.LoadTasksWithFrequency(TaskFrequency.Weekly);

					this._requireLoadTasks  = false;

					// Uncheck the other filters.
					// Used _requireLoadTasks to avoid loading tasks list more than once.
					this.IsDaily        = false;
					this.IsMonthly      = false;
					this.IsYearly       = false;
					this.IsNoSchedule   = false;

					this._requireLoadTasks  = true;

					this.IsTaskListExpanded = true;

					return;
				}

				if (this._requireLoadTasks)
				{
					this.LoadTasks(this.Goal.ID);
				}
			}
		}

		/// <summary>
		/// Same pattern as IsDaily, for monthly tasks.
		/// </summary>
		public bool IsMonthly
		{
			get { return this._isMonthly; }
			set
			{
				this._isMonthly = value;
				this.OnPropertyChanged(() => this.IsMonthly);

				if (value)
				{
					this.LoadTasksWithFrequency(TaskFrequency.Monthly);

					this._requireLoadTasks  = false;

					// Uncheck the other filters.
					// Used _requireLoadTasks to avoid loading tasks list more than once.
					this.IsDaily        = false;
					this.IsWeekly       = false;
					this.IsYearly       = false;
					this.IsNoSchedule   = false;

					this._requireLoadTasks  = true;

					this.IsTaskListExpanded = true;

					return;
				}

				if (this._requireLoadTasks)
				{
					this.LoadTasks(this.Goal.ID);
				}
			}
		}

		/// <summary>
		/// Same pattern as IsDaily, for yearly tasks.
		/// </summary>
		public bool IsYearly
		{
			get { return this._isYearly; }
			set
			{
				this._isYearly = value;
				this.OnPropertyChanged(() => this.IsYearly);

				if (value)
				{
					this.LoadTasksWithFrequency(TaskFrequency.Yearly);

					this._requireLoadTasks  = false;

					// Uncheck the other filters.
					// Used _requireLoadTasks to avoid loading tasks list more than once.
					this.IsDaily        = false;
					this.IsWeekly       = false;
					this.IsMonthly      = false;
					this.IsNoSchedule   = false;

					this._requireLoadTasks  = true;

					this.IsTaskListExpanded = true;

					return;
				}

				if (this._requireLoadTasks)
				{
					this.LoadTasks(this.Goal.ID);
				}
			}
		}

		/// <summary>
		/// Same pattern as IsDaily, for tasks with frequency None.
		/// </summary>
		public bool IsNoSchedule
		{
			get { return this._isNoSchedule; }
			set
			{
				this._isNoSchedule = value;
				this.OnPropertyChanged(() => this.IsNoSchedule);

				if (value)
				{
					this.LoadTasksWithFrequency(TaskFrequency.None);

					this._requireLoadTasks  = false;

					// Uncheck the other filters.
					// Used _requireLoadTasks to avoid loading tasks list more than once.
					this.IsDaily        = false;
					this.IsWeekly       = false;
					this.IsMonthly      = false;
					this.IsYearly       = false;

					this._requireLoadTasks  = true;

					this.IsTaskListExpanded = true;

					return;
				}

				if (this._requireLoadTasks)
				{
					this.LoadTasks(this.Goal.ID);
				}
			}
		}

		#endregion
	}
}
