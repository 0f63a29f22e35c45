// A stand-in for Prism 5's Regions, which the package registry does not serve.
// Only the members that this program calls are here.
using System;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Shows views in the named regions of the shell.
    /// </summary>
    public interface IRegionManager
    {
        /// <summary>
        /// Shows the view exported under the Uri's name in the region.
        /// </summary>
        void RequestNavigate(string regionName, Uri source);
    }

    /// <summary>
    /// Tells a view model which Uri a navigation goes to.
    /// </summary>
    public class NavigationContext
    {
        /// <summary>
        /// Creates the context of a navigation to the Uri.
        /// </summary>
        public NavigationContext(Uri uri)
        {
            Uri = uri;
        }

        /// <summary>
        /// The Uri that the navigation goes to.
        /// </summary>
        public Uri Uri { get; private set; }
    }

    /// <summary>
    /// A view model that is told when its view is shown and left.
    /// </summary>
    public interface INavigationAware
    {
        /// <summary>
        /// Whether this view model's view serves the navigation.
        /// </summary>
        bool IsNavigationTarget(NavigationContext navigationContext);

        /// <summary>
        /// Called after its view is shown.
        /// </summary>
        void OnNavigatedTo(NavigationContext navigationContext);

        /// <summary>
        /// Called before its view is left.
        /// </summary>
        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    /// <summary>
    /// A view model that may refuse a navigation away from its view.
    /// </summary>
    public interface IConfirmNavigationRequest : INavigationAware
    {
        /// <summary>
        /// Calls the continuation with true to go on, false to stay.
        /// </summary>
        void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback);
    }
}
