using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.PubSubEvents;
using SELBENOR.Goals.DataAccess;
using SELBENOR.Goals.Services;
using SELBENOR.Logging;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SELBENOR.Goals.Tests
{
    /// <summary>
    /// Joins the parts as the bootstrapper does, over fresh data files.
    /// </summary>
    internal static class Parts
    {
        /// <summary>
        /// A container with the services, the given parts, one event aggregator and the program's logger.
        /// </summary>
        public static CompositionContainer Compose(params Type[] parts)
        {
            var catalog = new TypeCatalog(new[] { typeof(GoalService), typeof(TaskService) }.Concat(parts));
            var container = new CompositionContainer(catalog);
            container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
            container.ComposeExportedValue<ILoggerFacade>(LoggerFactory.GetLoggerFacade(LogCategory.ExecutionFlow, typeof(Parts)));
            return container;
        }

        /// <summary>
        /// Removes the data files, so that a test starts from none.
        /// </summary>
        public static void FreshData()
        {
            File.Delete(GoalsDB.GetGoalDataFileName());
            File.Delete(GoalsDB.GetTaskDataFileName());
        }
    }
}
