namespace SELBENOR.Goals.Modules.Goals.ViewModels
{
	using Microsoft.Practices.Prism.Logging;
	using Microsoft.Practices.Prism.PubSubEvents;

	using SELBENOR.Goals.Infrastructure.Interfaces;
	using SELBENOR.Goals.Infrastructure.Models;

	/// <summary>
	/// A task of the schedule views, which list the tasks of all goals: it also tells its goal's name.
	/// </summary>
	public class GlobalTaskViewModel : TaskViewModel
	{
		private readonly IGoalService  _goalService;

		#region Constructors

		public GlobalTaskViewModel(IEventAggregator eventAggregator, ILoggerFacade logger, IGoalService goalService, ITaskService taskService, TaskModel task)
			: base(eventAggregator, logger, taskService, task)
		{
			_goalService  = goalService;
		}

		#endregion

		#region Properties

		public string GoalName
		{
			get { return _goalService.Get(this.Task.GoalID)?.Name; }
		}

		#endregion
	}
}
