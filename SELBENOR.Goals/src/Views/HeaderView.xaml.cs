/*
 * Defines the header, with the list's title, the schedule toggles and the help button, exported
 * under the contract name "HeaderView" so it can be looked up by that string. MEF assigns the
 * imported view model straight to the DataContext, and the property is write-only.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SELBENOR.Goals.ViewModels;

namespace SELBENOR.Goals.Views
{
    /// <summary>
    /// The Header view.
    /// </summary>
    [Export("HeaderView")]
    public partial class HeaderView : UserControl
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public HeaderView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Header's view model.
        /// </summary>
        /// <value>The view model.</value>
        [Import]
        public HeaderViewModel ViewModel
        {
            set { DataContext = value; }
        }
    }
}
