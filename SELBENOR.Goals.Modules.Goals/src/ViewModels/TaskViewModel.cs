/*
 * Presents one task as a row: its name, its position and a three-state completion flag, with each
 * change saved through ITaskService. Menu actions publish InsertTaskEvent and DeleteTaskEvent for
 * the owning goal view-model. TaskMarkedEvent and TaskNameEvent keep rows with the same task ID in
 * step. Completion is false for Created and true for Complete. It is null when the goal's
 * completion sets it or when the status is neither. Two flags decide when a completion change is
 * published: not during construction and not while following a goal mark.
 */
namespace SELBENOR.Goals.Modules.Goals.ViewModels
{
	using System.Windows.Input;
	using System.ComponentModel.Composition;

	using Microsoft.Practices.Prism.Commands;
	using Microsoft.Practices.Prism.Logging;
	using Microsoft.Practices.Prism.Mvvm;
	using Microsoft.Practices.Prism.PubSubEvents;

	using Common.Logging;

	using static SELBENOR.Goals.Infrastructure.Constants;
	using SELBENOR.Goals.Infrastructure.Events;
	using SELBENOR.Goals.Infrastructure.Interfaces;
	using SELBENOR.Goals.Infrastructure.Models;

	public class TaskViewModel : BindableBase
	{
		#region Dependency Injection Attributes

		private readonly IEventAggregator  _eventAggregator;
		private readonly ILoggerFacade     _logger;
		private readonly ITaskService      _taskService;

		#endregion

		private TaskModel   _task;
		private bool        _isFocused;
		private bool        _isMenuVisible   = true;
		private bool        _isTaskLoaded    = true;	// To prevent TaskMarked events to publish during initialization of Tasks
		private bool        _isTaskEvent     = true;	// To prevent publish Goal MarkedEvent during TaskMarked Event
		/// <summary>
		/// Null is stored as Complete, and SetTaskComplete maps any status other than Created and
		/// Complete to null.
		/// </summary>
		private bool?       _taskComplete    = false;

		#region Constructors

		public TaskViewModel(IEventAggregator eventAggregator, ILoggerFacade logger, ITaskService taskService, TaskModel task)
		{
			_logger           = logger;
			_eventAggregator  = eventAggregator;
			_taskService      = taskService;

			this.Task           = task;

			// Control the publishing of events.
			this._isTaskLoaded   = true;
			// Runs with _isTaskLoaded set, so the setter saves the status but publishes no
			// TaskMarkedEvent while rows are being built.
			this.SetTaskComplete(task.Status);
			this._isTaskLoaded   = false;

			this.TaskEnterCommand               = new DelegateCommand<object>(this.OnTaskEnterCommand, CanTaskEnterCommand);

			eventAggregator.GetEvent<GoalMarkedEvent>().Subscribe(OnGoalMarkedEvent);
			eventAggregator.GetEvent<TaskMarkedEvent>().Subscribe(OnTaskMarkedEvent);

			eventAggregator.GetEvent<TaskNameEvent>().Subscribe(OnTaskNameEvent);
			eventAggregator.GetEvent<InsertTaskCompleteEvent>().Subscribe(OnInsertTaskCompleteEvent);
		}

		#endregion

		#region TaskEnter

		public ICommand TaskEnterCommand { get; private set; }
		private bool CanTaskEnterCommand(object arg)
		{
			return true;
		}
		/// <summary>
		/// Acts only when the command gets a parameter; a null parameter does nothing.
		/// </summary>
		private void OnTaskEnterCommand(object arg)
		{
			if (arg != null)
			{
				// Insert below current task.
				InsertTask();

				return;
			}
		}

		#endregion

		#region Properties

		public TaskModel  Task
		{
			get { return this._task; }
			set
			{
				this._task  = value;
				this.OnPropertyChanged(() => this.Task);
			}
		}
		/// <summary>
		/// Changed by the goal view-model when rows shift; the new position is raised for the view
		/// but not saved here.
		/// </summary>
		public uint TaskPosition
		{
			get { return this.Task.Position; }
			set
			{
				this.Task.Position  = value;
				this.OnPropertyChanged(() => this.TaskPosition);
			}
		}
		public bool        IsMenuVisible
		{
			get { return this._isMenuVisible; }
			set
			{
				this._isMenuVisible  = value;
				this.OnPropertyChanged(() => this.IsMenuVisible);
			}
		}

		/// <summary>
		/// Changes the shown name without saving or publishing, which lets OnTaskNameEvent apply
		/// names without looping.
		/// </summary>
		private void UpdateTaskNameUI(string newName)
		{
			this.Task.Name  = newName;
			this.OnPropertyChanged(() => this.TaskName);
		}

		/// <summary>
		/// Update the TaskName to reflect changes in Model. And if initiated by user update DB as well.
		/// </summary>
		public string TaskName
		{
			get { return this.Task.Name; }
			set
			{
				// Saved before publishing, and every row with the same ID, this one included,
				// takes the name from the event.
				this.UpdateTaskNameUI(value);
				_taskService.Update(this.Task);

				// Publish TaskName-Event
				_eventAggregator.GetEvent<TaskNameEvent>().Publish(new TaskEventArg(this.Task));
			}
		}

		/// <summary>
		/// Null and true both store Complete, and false stores Created. Every change is saved,
		/// whether it comes from the view, the constructor or an event.
		/// </summary>
		public bool? TaskComplete
		{
			get { return this._taskComplete; }
			set
			{
				if (value == null)
				{
					this.Task.Status    = Status.Complete;
				}
				else
				{
					this.Task.Status    = (bool)value ? Status.Complete : Status.Created;
				}

				this._taskComplete  = value;
				this.OnPropertyChanged(() => this.TaskComplete);

				_taskService.Update(this.Task);

				// Publish Event only if not Unloading and model was initiated by UI Element event and not by Goal Parent.
				if (this._isTaskEvent && !this._isTaskLoaded)
				{
					_eventAggregator.GetEvent<TaskMarkedEvent>().Publish(new TaskEventArg(this.Task));
				}
			}
		}

		// Required for keyboard control
		public bool IsFocused
		{
			get { return this._isFocused; }
			set
			{
				this._isFocused = value;
				this.OnPropertyChanged(() => this.IsFocused);
			}
		}

		#endregion

		#region Menu commands

		/// <summary>
		/// Asks the service for a new task relative to this task's position, then publishes the
		/// stored task so the goal view-model inserts its row and focuses it.
		/// </summary>
		public void InsertTask()
		{
			uint taskID;
			_taskService.Insert(this.Task.GoalID, this.Task.Position, out taskID);
			TaskModel task = _taskService.Get(taskID);
			_eventAggregator.GetEvent<InsertTaskEvent>().Publish(new TaskEventArg(task));
		}

		/// <summary>
		/// Publishes this task, whose position tells the goal view-model which row to remove.
		/// </summary>
		public void DeleteTask()
		{
			_taskService.Delete(this.Task.ID);
			_eventAggregator.GetEvent<DeleteTaskEvent>().Publish(new TaskEventArg(this.Task));
		}

		/// <summary>
		/// A cut removes the row through the same DeleteTaskEvent as a delete.
		/// </summary>
		public void CutTask()
		{
			_taskService.Cut(this.Task.ID);
			_eventAggregator.GetEvent<DeleteTaskEvent>().Publish(new TaskEventArg(this.Task));
		}

		/// <summary>
		/// Publishes only when the service reports a pasted task.
		/// </summary>
		public void PasteTask()
		{
			uint taskID;
			if (_taskService.Paste(this.Task.GoalID, this.Task.Position, out taskID))
			{
				TaskModel task = _taskService.Get(taskID);
				_eventAggregator.GetEvent<InsertTaskEvent>().Publish(new TaskEventArg(task));
			}
		}

		#endregion

		#region Event Aggregator Events

		/// <summary>
		/// After an insert the goal view-model has already shifted the other rows, so the row
		/// matching the new task's goal and position is the new one, and it takes focus.
		/// </summary>
		private void OnInsertTaskCompleteEvent(TaskEventArg arg)
		{
			// Make certain only the corresponding Goal will respond
			if ((arg.Task.GoalID == this.Task.GoalID) && (arg.Task.Position == this.Task.Position))
			{
				this.IsFocused  = true;
			}
		}

		#endregion

		#region Private Helper Methods

		/// <summary>
		/// Goes through the TaskComplete setter, so the mapped value is also saved and, when the
		/// flags allow, published.
		/// </summary>
		private void SetTaskComplete(Status status)
		{
			if (status == Status.Created)
			{
				this.TaskComplete    = false;
				return;
			}
			if (status == Status.Complete)
			{
				this.TaskComplete    = true;
				return;
			}
			this.TaskComplete    = null;
		}

		#endregion

		#region Event Aggregator Events handles

		/// <summary>
		/// Following a goal mark, each of its rows becomes null when the goal is complete and false
		/// otherwise, so reopening the goal resets every task to Created. _isTaskEvent is cleared
		/// meanwhile, so no TaskMarkedEvent goes back to the goal view-model.
		/// </summary>
		private void OnGoalMarkedEvent(GoalEventArg arg)
		{
			if (arg.Goal.ID == this.Task.GoalID)
			{
				this._isTaskEvent  = false;

				if (arg.Goal.Status == Status.Complete)
				{
					this.TaskComplete    = null;
				}
				else
				{
					this.TaskComplete    = false;
				}

				this._isTaskEvent  = true;
			}
		}

		private void OnTaskMarkedEvent(TaskEventArg arg)
		{
			// The status check stops the echo: this row republishes through SetTaskComplete, and
			// rows already at that status, the sender among them, ignore it.
			if (this.Task.ID == arg.Task.ID && this.Task.Status != arg.Task.Status)
			{
				this.Task.Status  = arg.Task.Status;

				this.SetTaskComplete(arg.Task.Status);
			}
		}

		// Track changes made in Task Name
		private void OnTaskNameEvent(TaskEventArg arg)
		{
			// Applies names from any row with the same task ID, including the row that published,
			// without saving again.
			if (this.Task.ID == arg.Task.ID)
			{
				this.UpdateTaskNameUI(arg.Task.Name);
			}
		}

		#endregion
	}
}
