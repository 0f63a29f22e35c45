/*
 * Defines the home page, which holds the header, main and footer regions, exported under the
 * contract name "HomePageView" so it can be looked up by that string. MEF assigns the imported view
 * model straight to the DataContext, and the property is write-only.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SELBENOR.Goals.ViewModels;

namespace SELBENOR.Goals.Views
{
    /// <summary>
    /// The Home Page view.
    /// </summary>
    [Export("HomePageView")]
    public partial class HomePageView : UserControl
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public HomePageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Home Page's view model.
        /// </summary>
        /// <value>The view model.</value>
        [Import]
        public HomePageViewModel ViewModel
        {
            set { DataContext = value; }
        }
    }
}
