// A stand-in for Prism 5's MefExtensions, which the package registry does not serve.
// Only the members that this program calls are here.
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;

namespace Microsoft.Practices.Prism.MefExtensions
{
    /// <summary>
    /// Starts a MEF program: its logger, catalog, container, modules and shell.
    /// </summary>
    public abstract class MefBootstrapper
    {
        /// <summary>
        /// The catalog that ConfigureAggregateCatalog fills.
        /// </summary>
        protected AggregateCatalog AggregateCatalog { get; private set; }

        /// <summary>
        /// The container of the program's parts.
        /// </summary>
        protected CompositionContainer Container { get; private set; }

        /// <summary>
        /// The shell that CreateShell made.
        /// </summary>
        protected DependencyObject Shell { get; private set; }

        /// <summary>
        /// Creates the logger, the catalog and the container with the logger, one event aggregator
        /// and the region manager, initializes every exported module, then creates and initializes
        /// the shell.
        /// </summary>
        public void Run()
        {
            ILoggerFacade logger = CreateLogger();
            AggregateCatalog = new AggregateCatalog();
            ConfigureAggregateCatalog();
            Container = new CompositionContainer(AggregateCatalog);
            Container.ComposeExportedValue<ILoggerFacade>(logger);
            Container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
            Container.ComposeExportedValue<IRegionManager>(new RegionManager(Container));

            foreach (IModule module in Container.GetExportedValues<IModule>())
            {
                module.Initialize();
            }

            Shell = CreateShell();
            InitializeShell();
        }

        /// <summary>
        /// Creates the program's logger.
        /// </summary>
        protected abstract ILoggerFacade CreateLogger();

        /// <summary>
        /// Adds the program's catalogs to AggregateCatalog.
        /// </summary>
        protected abstract void ConfigureAggregateCatalog();

        /// <summary>
        /// Creates the main window.
        /// </summary>
        protected abstract DependencyObject CreateShell();

        /// <summary>
        /// Shows the main window.
        /// </summary>
        protected abstract void InitializeShell();
    }
}
