/*
 * Defines the help view, exported under the contract name "HelpView" so it can be looked up by
 * that string. MEF assigns the imported view model straight to the DataContext, and the property
 * is write-only.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SELBENOR.Goals.ViewModels;

namespace SELBENOR.Goals.Views
{
    /// <summary>
    /// The Help View view.
    /// </summary>
    [Export("HelpView")]
    public partial class HelpView : UserControl
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public HelpView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Help View's view model.
        /// </summary>
        /// <value>The view model.</value>
        [Import]
        public HelpViewModel ViewModel
        {
            set { DataContext = value; }
        }
    }
}
