/*
 * Starts the program: the logger, the catalog of the program's, the goals module's and the
 * services' assemblies, and the shell, whose regions it then fills, the footer last.
 */
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Regions;
using SELBENOR.Goals.Infrastructure;
using SELBENOR.Goals.Modules.Goals.ViewModels;
using SELBENOR.Goals.Services;
using SELBENOR.Goals.Views;
using SELBENOR.Logging;
using System;
using System.ComponentModel.Composition.Hosting;
using System.Windows;

namespace SELBENOR.Goals
{
    /// <summary>
    /// The MEF bootstrapper of the program.
    /// </summary>
    public class Bootstrapper : MefBootstrapper
    {
        /// <summary>
        /// The program's logger, which is also Prism's.
        /// </summary>
        protected override ILoggerFacade CreateLogger()
        {
            return LoggerFactory.GetLoggerFacade(LogCategory.ExecutionFlow, typeof(Bootstrapper));
        }

        /// <summary>
        /// Adds the assemblies whose parts MEF composes.
        /// </summary>
        protected override void ConfigureAggregateCatalog()
        {
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Bootstrapper).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(GoalsPageViewModel).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(ServicesModule).Assembly));
        }

        /// <summary>
        /// The exported shell window.
        /// </summary>
        protected override DependencyObject CreateShell()
        {
            return Container.GetExportedValue<ShellWindow>();
        }

        /// <summary>
        /// Shows the shell as the main window, then fills its regions.
        /// </summary>
        protected override void InitializeShell()
        {
            Application.Current.MainWindow = (Window)Shell;
            Application.Current.MainWindow.Show();

            IRegionManager regionManager = Container.GetExportedValue<IRegionManager>();
            regionManager.RequestNavigate(RegionNames.HomePage, new Uri("/HomePageView", UriKind.Relative));
            regionManager.RequestNavigate(RegionNames.Header, new Uri("/HeaderView", UriKind.Relative));
            regionManager.RequestNavigate(RegionNames.Main, new Uri("/GoalsPageView", UriKind.Relative));
            regionManager.RequestNavigate(RegionNames.Footer, new Uri("/FooterView", UriKind.Relative));
        }
    }
}
