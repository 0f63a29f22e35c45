/*
 * Defines the footer, which shows a congratulation while one is due, exported under the contract
 * name "FooterView" so it can be looked up by that string. MEF assigns the imported view model
 * straight to the DataContext, and the property is write-only.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SELBENOR.Goals.ViewModels;

namespace SELBENOR.Goals.Views
{
    /// <summary>
    /// The Footer view.
    /// </summary>
    [Export("FooterView")]
    public partial class FooterView : UserControl
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public FooterView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Footer's view model.
        /// </summary>
        /// <value>The view model.</value>
        [Import]
        public FooterViewModel ViewModel
        {
            set { DataContext = value; }
        }
    }
}
