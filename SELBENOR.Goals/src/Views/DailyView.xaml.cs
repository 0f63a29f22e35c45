/*
 * Defines the daily view, exported under the contract name "DailyView" so it can be looked up by
 * that string. MEF assigns the imported view model straight to the DataContext, and the property
 * is write-only.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SELBENOR.Goals.ViewModels;

namespace SELBENOR.Goals.Views
{
    /// <summary>
    /// The Daily View view.
    /// </summary>
    [Export("DailyView")]
    public partial class DailyView : UserControl
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DailyView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Daily View's view model.
        /// </summary>
        /// <value>The view model.</value>
        [Import]
        public DailyViewModel ViewModel
        {
            set { DataContext = value; }
        }
    }
}
