/*
 * Defines the weekly view, exported under the contract name "WeeklyView" so it can be looked up by
 * that string. MEF assigns the imported view model straight to the DataContext, and the property
 * is write-only.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SELBENOR.Goals.ViewModels;

namespace SELBENOR.Goals.Views
{
    /// <summary>
    /// The Weekly View view.
    /// </summary>
    [Export("WeeklyView")]
    public partial class WeeklyView : UserControl
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public WeeklyView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Weekly View's view model.
        /// </summary>
        /// <value>The view model.</value>
        [Import]
        public WeeklyViewModel ViewModel
        {
            set { DataContext = value; }
        }
    }
}
