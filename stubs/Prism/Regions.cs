// A stand-in for Prism 5's Regions, which the package registry does not serve.
// Only the members that this program calls are here.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using System.Windows.Controls;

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

    /// <summary>
    /// Shows views in the ContentControls that XAML names as regions, taking each view from the
    /// MEF container under the name of its Uri ("/HelpView" -> [Export("HelpView")]).
    /// </summary>
    public class RegionManager : IRegionManager
    {
        /// <summary>
        /// Names the ContentControl that it is set on as a region.
        /// </summary>
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        private static readonly Dictionary<string, ContentControl> Regions = new Dictionary<string, ContentControl>();

        private readonly ExportProvider _views;

        /// <summary>
        /// Creates the region manager that takes its views from the container.
        /// </summary>
        public RegionManager(ExportProvider views)
        {
            _views = views;
        }

        /// <summary>
        /// Sets the region name of a ContentControl.
        /// </summary>
        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            regionTarget.SetValue(RegionNameProperty, regionName);
        }

        /// <summary>
        /// Gets the region name of a ContentControl.
        /// </summary>
        public static string GetRegionName(DependencyObject regionTarget)
        {
            return (string)regionTarget.GetValue(RegionNameProperty);
        }

        private static void OnRegionNameChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Regions[(string)e.NewValue] = (ContentControl)target;
        }

        /// <summary>
        /// Asks the shown view's view model to confirm, tells it that it is left, shows the view of
        /// the Uri and tells its view model that it is shown.
        /// </summary>
        public void RequestNavigate(string regionName, Uri source)
        {
            ContentControl region;
            if (!Regions.TryGetValue(regionName, out region))
            {
                return;
            }

            var context = new NavigationContext(source);
            var current = region.Content as FrameworkElement;
            var confirm = current?.DataContext as IConfirmNavigationRequest;
            if (confirm != null)
            {
                bool confirmed = false;
                confirm.ConfirmNavigationRequest(context, result => confirmed = result);
                if (!confirmed)
                {
                    return;
                }
            }

            (current?.DataContext as INavigationAware)?.OnNavigatedFrom(context);

            var view = _views.GetExportedValue<object>(source.OriginalString.TrimStart('/'));
            region.Content = view;

            ((view as FrameworkElement)?.DataContext as INavigationAware)?.OnNavigatedTo(context);
        }
    }
}
