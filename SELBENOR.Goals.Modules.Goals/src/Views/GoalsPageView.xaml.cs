/*
 * Defines the goals page, exported under the contract name "GoalsPageView" so the bootstrapper's
 * navigation to "/GoalsPageView" finds it, with MEF assigning the imported view model straight to
 * the DataContext. Each menu handler reads the clicked element's DataContext as a goal or task
 * view model and calls the matching operation on it.
 */
namespace SELBENOR.Goals.Modules.Goals.Views
{
	using System.ComponentModel.Composition;
	using System.Windows;
	using System.Windows.Controls;

	using SELBENOR.Goals.Modules.Goals.ViewModels;

	/// <summary>
	/// The goals page: the goals with their tasks, shown in the main region.
	/// </summary>
	[Export("GoalsPageView")]
	public partial class GoalsPageView : UserControl
	{
		public GoalsPageView()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// MEF sets this after the constructor, so the DataContext is assigned once the XAML is
		/// loaded.
		/// </summary>
		[Import]
		public GoalsPageViewModel ViewModel
		{
			set { this.DataContext = value; }
		}

		#region Menu handlers

		/// <summary>
		/// The casts throw unless the sender is a FrameworkElement whose DataContext is a
		/// GoalViewModel, so these handlers belong only on goal items.
		/// </summary>
		private static GoalViewModel GoalOf(object sender)
		{
			return (GoalViewModel)((FrameworkElement)sender).DataContext;
		}

		/// <summary>
		/// The same rule holds here, with a TaskViewModel as the DataContext.
		/// </summary>
		private static TaskViewModel TaskOf(object sender)
		{
			return (TaskViewModel)((FrameworkElement)sender).DataContext;
		}

		private void InsertGoal_Click(object sender, RoutedEventArgs e)	{ GoalOf(sender).InsertGoal(); }
		private void DeleteGoal_Click(object sender, RoutedEventArgs e)	{ GoalOf(sender).DeleteGoal(); }
		private void CutGoal_Click(object sender, RoutedEventArgs e)	{ GoalOf(sender).CutGoal(); }
		private void PasteGoal_Click(object sender, RoutedEventArgs e)	{ GoalOf(sender).PasteGoal(); }

		private void InsertTask_Click(object sender, RoutedEventArgs e)	{ TaskOf(sender).InsertTask(); }
		private void DeleteTask_Click(object sender, RoutedEventArgs e)	{ TaskOf(sender).DeleteTask(); }
		private void CutTask_Click(object sender, RoutedEventArgs e)	{ TaskOf(sender).CutTask(); }
		private void PasteTask_Click(object sender, RoutedEventArgs e)	{ TaskOf(sender).PasteTask(); }

		#endregion
	}
}
