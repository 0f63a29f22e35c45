/*
 * Announces through HelpViewActiveEvent when the help view becomes active and when it is left; the
 * header uses this to decide which way its help command navigates. It also answers Prism's
 * navigation confirmation and refuses any request whose target is the help URI itself.
 */
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using SELBENOR.Goals.Infrastructure.Events;
using System;
using System.ComponentModel.Composition;

namespace SELBENOR.Goals.ViewModels
{
    [Export(typeof(HelpViewModel))]
    public class HelpViewModel : BindableBase, IConfirmNavigationRequest, INavigationAware
    {
        #region Private Members
        private readonly ILoggerFacade _logger;
        private readonly IEventAggregator _eventAggregator;
        #endregion

        #region Constructor
        [ImportingConstructor]
        public HelpViewModel (ILoggerFacade logger, IEventAggregator eventAggregator)
            : base()
        {
            _logger = logger;
            _eventAggregator = eventAggregator;
        }
        #endregion

        #region IConfirmNavigation
        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            //Return false for navigating to the same view
            bool result = navigationContext.Uri != HeaderViewModel.HelpViewUri;
            // Uri equality compares values, so a new relative help URI still matches; passing
            // false cancels the navigation and the help view stays as it is.
            continuationCallback(result);
        }
  #endregion

        #region INavigationAware
        /// <summary>
        /// Returning true lets Prism reuse the existing instance for any request to this view.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            _eventAggregator.GetEvent<HelpViewActiveEvent>().Publish(new HelpEventArg(false));
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
           _eventAggregator.GetEvent<HelpViewActiveEvent>().Publish(new HelpEventArg(true));
        } 
        #endregion
    }
}
