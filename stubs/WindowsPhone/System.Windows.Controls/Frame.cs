// Stands in for the phone platform type System.Windows.Controls.Frame: shows one page, navigation through its NavigationService.
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    public class Frame : ContentControl
    {
        public Frame()
        {
            NavigationService = new NavigationService(this);
        }

        internal NavigationService NavigationService { get; private set; }

        public Uri CurrentSource
        {
            get { return NavigationService.CurrentSource; }
        }

        public Uri Source
        {
            get { return NavigationService.CurrentSource; }
            set { NavigationService.Navigate(value); }
        }

        public bool CanGoBack
        {
            get { return NavigationService.CanGoBack; }
        }

        public event NavigatedEventHandler Navigated;
        public event NavigatingCancelEventHandler Navigating;
        public event NavigationFailedEventHandler NavigationFailed;
        public event NavigationStoppedEventHandler NavigationStopped;

        public bool Navigate(Uri source)
        {
            return NavigationService.Navigate(source);
        }

        public void GoBack()
        {
            NavigationService.GoBack();
        }

        /// <summary>Host-facing: the back stack the phone kept for a tombstoned app (URIs, oldest first).</summary>
        public void RestoreBackStack(System.Collections.Generic.IEnumerable<Uri> sources)
        {
            NavigationService.RestoreBackStack(sources);
        }

        /// <summary>Host-facing: the app is left (Start, a launcher) or, kept in memory, comes back: the shown page is told, as on the phone.</summary>
        public void SwitchApp(bool leaving)
        {
            NavigationService.SwitchApp(leaving);
        }

        internal void RaiseNavigated(NavigationEventArgs e)
        {
            if (Navigated != null) Navigated(this, e);
        }

        internal void RaiseNavigating(NavigatingCancelEventArgs e)
        {
            if (Navigating != null) Navigating(this, e);
        }

        internal void RaiseNavigationFailed(NavigationFailedEventArgs e)
        {
            if (NavigationFailed != null) NavigationFailed(this, e);
        }

        internal void RaiseNavigationStopped(NavigationEventArgs e)
        {
            if (NavigationStopped != null) NavigationStopped(this, e);
        }
    }
}
