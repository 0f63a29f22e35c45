/*
 * Defines the main window, which MEF creates through its export and fills by injecting its view
 * model. The constructor builds the XAML content and shows the executing assembly's version in the
 * title, and the Closed handler wired up in the XAML saves the application settings.
 */
using SELBENOR.Goals.ViewModels;
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows;

namespace SELBENOR.Goals.Views
{
    /// <summary>
    /// The Shell Window view.
    /// </summary>
    [Export]
    public partial class ShellWindow : Window
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ShellWindow()
        {
            InitializeComponent();

            // Display the APP version...
            Title = string.Format("G.O.A.L.S. {0}",
                Assembly.GetExecutingAssembly().GetName().Version.ToString());
        }

        /// <summary>
        /// The Shell Window's view model.
        /// </summary>
        /// <value>The view model.</value>
        [Import]
        public ShellWindowViewModel ViewModel
        {
            // Returns null when the DataContext holds anything other than a ShellWindowViewModel.
            get { return DataContext as ShellWindowViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Saves our settings when the app is closed so the user does not have to resize or move this window.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Writes the current values of the default settings to storage, so they are the ones
            // read on the next start.
            Properties.Settings.Default.Save();
        }
    }
}
