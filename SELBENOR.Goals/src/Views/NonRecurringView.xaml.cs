/*
 * Defines the view of the tasks with no schedule, exported under the contract name
 * "NonRecurringView" so it can be looked up by that string. MEF assigns the imported view model
 * straight to the DataContext, and the property is write-only.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SELBENOR.Goals.ViewModels;

namespace SELBENOR.Goals.Views
{
    /// <summary>
    /// The Non Recurring View view.
    /// </summary>
    [Export("NonRecurringView")]
    public partial class NonRecurringView : UserControl
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public NonRecurringView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Non Recurring View's view model.
        /// </summary>
        /// <value>The view model.</value>
        [Import]
        public NonRecurringViewModel ViewModel
        {
            set { DataContext = value; }
        }
    }
}
