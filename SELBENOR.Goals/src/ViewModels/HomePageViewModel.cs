/*
 * Keeps the event aggregator and logger supplied by MEF and exposes nothing else; it holds no
 * state and subscribes to no events, so its view gets no data from it.
 */
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using System.ComponentModel.Composition;

namespace SELBENOR.Goals.ViewModels
{
    [Export(typeof(HomePageViewModel))]
    public class HomePageViewModel : BindableBase
    {
        #region Private Members
        private readonly IEventAggregator _eventAggregator;
        private readonly ILoggerFacade _logger;
        #endregion

        #region Constructor
        [ImportingConstructor]
        public HomePageViewModel (IEventAggregator eventAggregator, ILoggerFacade logger)
            : base()
        {
            _logger = logger;
            _eventAggregator = eventAggregator;
        }
        #endregion
    }
}
