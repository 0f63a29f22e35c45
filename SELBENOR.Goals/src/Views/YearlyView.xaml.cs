/*
 * Defines the yearly view, exported under the contract name "YearlyView" so it can be looked up by
 * that string. MEF assigns the imported view model straight to the DataContext, and the property
 * is write-only.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SELBENOR.Goals.ViewModels;

namespace SELBENOR.Goals.Views
{
    /// <summary>
    /// The Yearly View view.
    /// </summary>
    [Export("YearlyView")]
    public partial class YearlyView : UserControl
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public YearlyView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Yearly View's view model.
        /// </summary>
        /// <value>The view model.</value>
        [Import]
        public YearlyViewModel ViewModel
        {
            set { DataContext = value; }
        }
    }
}
