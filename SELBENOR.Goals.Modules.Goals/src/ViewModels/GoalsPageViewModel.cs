/*
 * Holds the page's ordered list of goal view-models. It loads them from the goal service at
 * construction and keeps the list in step with the InsertGoalEvent and DeleteGoalEvent published
 * by the goal rows. Positions are 1-based and matched to collection indexes, so each handler edits
 * the row at position minus one and shifts the positions after it. The page is not left without a
 * goal: an empty store or the delete of the last goal creates a blank goal, backed by a blank
 * task.
 */
namespace SELBENOR.Goals.Modules.Goals.ViewModels
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel.Composition;
	using System.Windows.Input;

	using Microsoft.Practices.Prism.Commands;
	using Microsoft.Practices.Prism.Logging;
	using Microsoft.Practices.Prism.Mvvm;
	using Microsoft.Practices.Prism.PubSubEvents;

	using Common.Logging;

	using static SELBENOR.Goals.Infrastructure.Constants;
	using SELBENOR.Goals.Infrastructure.Events;
	using SELBENOR.Goals.Infrastructure.Interfaces;
	using SELBENOR.Goals.Infrastructure.Models;

	/// <summary>
	/// Created by MEF, which supplies the services to the importing constructor.
	/// </summary>
	[Export(typeof(GoalsPageViewModel))]
	public class GoalsPageViewModel : BindableBase
	{
		private readonly IEventAggregator  _eventAggregator;
		private readonly ILoggerFacade     _logger;
		private readonly IGoalService      _goalService;
		private readonly ITaskService      _taskService;

		private ObservableCollection<GoalViewModel> _goals = new ObservableCollection<GoalViewModel>();

		#region Constructors

		[ImportingConstructor]
		public GoalsPageViewModel(IEventAggregator eventAggregator, ILoggerFacade logger, IGoalService goalService, ITaskService taskService)
		{
			_logger  = logger;
			_eventAggregator  = eventAggregator;
			_goalService      = goalService;
			_taskService      = taskService;

			// Init Commands.
			this.TestButtonCommand = new DelegateCommand<object>(this.OnTestButtonCommand, CanTestButtonCommand);

			// Load list of goals.
			this.LoadGoals();

			// Init UI Event Subscriptions.
			eventAggregator.GetEvent<InsertGoalEvent>().Subscribe(OnInsertGoal);
			eventAggregator.GetEvent<DeleteGoalEvent>().Subscribe(OnDeleteGoal);
		}

		#endregion

		#region Properties

		public ObservableCollection<GoalViewModel> Goals
		{
			get { return this._goals; }
			set
			{
				this._goals = value;
				this.OnPropertyChanged(() => this.Goals);
			}
		}

		#endregion

		#region CRUD

		/// <summary>
		/// Stores a blank task at position 1 for the goal; taskID stays 0 unless the service
		/// reports success, and a failure is only logged.
		/// </summary>
		private void InsertEmptyTask(uint goalID, out uint taskID)
		{
			taskID = 0u;

			TaskModel task = new TaskModel
			{
				GoalID        = goalID,
				Position      = 1u,
				CreationTime  = System.DateTime.Now,
				Status        = Status.Created
			};

			if (_taskService.Create(task, out taskID))
			{
				task.ID = taskID;           // Set the ID of newly created Task

				return;
			}

			_logger.Log("Failed to create an empty task", Category.Debug, Priority.Medium);
		}

		/// <summary>
		/// Stores a blank goal at position 1 and, on success, its blank task before creating the
		/// view-model, so the view-model's LoadTasks finds that task instead of making another.
		/// </summary>
		private void InsertFirstEmptyGoal()
		{
			GoalModel goal = new GoalModel
			{
				Position      = 1u,
				CreationTime  = System.DateTime.Now,
				Status        = Status.Created
			};

			uint goalID;
			if (_goalService.Create(goal, out goalID))
			{
				goal.ID = goalID;           // Set the ID of newly created Goal

				uint taskID;
				// Insert and Empty Task
				this.InsertEmptyTask(goalID, out taskID);

				// Add the new Goal to the UI Collection.
				this.Goals.Add(new GoalViewModel(_eventAggregator, _logger, _goalService, _taskService, goal));

				return;
			}

			_logger.Log("Failed to create an empty goal", Category.Debug, Priority.Medium);
		}

		private void LoadGoals()
		{
			// Load the list of goals
			string  title  = _goalService.GetTitle();
			// The title is published before the goals are read, so listeners get it even when the
			// goal list is null.
			_eventAggregator.GetEvent<LoadGoalsTitleEvent>().Publish(new GoalTitleEventArg(title));

			List<GoalModel>  goalList  = _goalService.GetAll();

			if (goalList != null)
			{
				this.Goals.Clear();

				// An empty store gets one blank goal; a null result leaves the current rows in
				// place.
				if (goalList.Count == 0)
				{
					this.InsertFirstEmptyGoal();

					return;
				}

				foreach (GoalModel goal in goalList)
				{
					GoalViewModel  goalVM  = new GoalViewModel(_eventAggregator, _logger, _goalService, _taskService, goal);
					this.Goals.Add(goalVM);

					// The view-model starts expanded; this applies the stored view state, and the
					// setter saves it back.
					goalVM.IsTaskListExpanded = goal.ViewState == ViewState.Expanded;
				}
			}
		}

		/// <summary>
		/// Assigns a new collection holding the same rows, raising a change for Goals so bound
		/// views rebuild their lists.
		/// </summary>
		private void RefreshGoalCollection()
		{
			ObservableCollection<GoalViewModel>  g  = new ObservableCollection<GoalViewModel>();
			for (int i = 0; i < this.Goals.Count; i++)
			{
				g.Add(this.Goals[i]);
			}

			this.Goals = g;
		}

		#endregion

		#region Event Aggregator handles

		private void OnInsertGoal(GoalEventArg arg)
		{
			// Find all goals with position greater than or equal
			// and increase the position
			foreach (GoalViewModel goalVM in this.Goals)
			{
				// Example: goals at 1, 2, 3 and a new goal at 2; positions 2 and 3 become 3 and 4,
				// and the new row is inserted at index 1. These position changes are made on the
				// models only and are not saved here.
				if (goalVM.Goal.Position >= arg.Goal.Position)
				{
					goalVM.Goal.Position++;
				}
			}

			// Insert the goal at position
			this.Goals.Insert((int)arg.Goal.Position - 1, new GoalViewModel(_eventAggregator, _logger, _goalService, _taskService, arg.Goal));
		}

		private void OnDeleteGoal(GoalEventArg arg)
		{
			// Removes by position, so position 2 is index 1; each row must sit at the index its
			// position implies.
			this.Goals.RemoveAt((int)arg.Goal.Position - 1);

			// Find all goals with position greater than
			// and decrease the position
			foreach (GoalViewModel goalVM in this.Goals)
			{
				if (goalVM.Goal.Position > arg.Goal.Position)
				{
					goalVM.Goal.Position--;
				}
			}

			// Make sure to have at least one Goal
			if (this.Goals.Count == 0)
			{
				this.InsertFirstEmptyGoal();
			}
		}

		#endregion

		#region Test Command

		public ICommand TestButtonCommand { get; private set; }
		/// <summary>
		/// Always enabled; running the command reloads every goal from storage.
		/// </summary>
		private bool CanTestButtonCommand(object arg)
		{
			return true;
		}
		private void OnTestButtonCommand(object arg)
		{
			this.LoadGoals();
		}

		#endregion
	}
}
