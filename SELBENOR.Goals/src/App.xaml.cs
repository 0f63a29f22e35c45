/*
 * The program's entry: on start-up it runs the bootstrapper, which builds the MEF container and
 * shows the shell.
 */
using System.Windows;

namespace SELBENOR.Goals
{
    /// <summary>
    /// The application.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Runs the bootstrapper.
        /// </summary>
        /// <param name="e">The start-up arguments.</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new Bootstrapper().Run();
        }
    }
}
