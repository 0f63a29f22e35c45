/*
 * Defines the monthly view, exported under the contract name "MonthlyView" so it can be looked up by
 * that string. MEF assigns the imported view model straight to the DataContext, and the property
 * is write-only.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SELBENOR.Goals.ViewModels;

namespace SELBENOR.Goals.Views
{
    /// <summary>
    /// The Monthly View view.
    /// </summary>
    [Export("MonthlyView")]
    public partial class MonthlyView : UserControl
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public MonthlyView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Monthly View's view model.
        /// </summary>
        /// <value>The view model.</value>
        [Import]
        public MonthlyViewModel ViewModel
        {
            set { DataContext = value; }
        }
    }
}
