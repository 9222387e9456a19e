// Stands in for the phone platform types System.Windows.Navigation.NavigationEventArgs, NavigatingCancelEventArgs, NavigationFailedEventArgs,
// NavigationMode, JournalEntry, JournalEntryRemovedEventArgs and the navigation event handlers.
using System.ComponentModel;

namespace System.Windows.Navigation
{
    /// <summary>
    /// Carries navigation event data as read-only values. JournalEntry also keeps the page that was
    /// left, so going back can reuse that instance.
    /// </summary>
    public enum NavigationMode { New, Back, Forward, Refresh, Reset }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);
    public delegate void NavigatingCancelEventHandler(object sender, NavigatingCancelEventArgs e);
    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);
    public delegate void NavigationStoppedEventHandler(object sender, NavigationEventArgs e);

    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(object content, Uri uri)
        {
            Content = content;
            Uri = uri;
        }

        public object Content { get; private set; }
        public Uri Uri { get; private set; }
        public NavigationMode NavigationMode { get; internal set; }
    }

    public sealed class NavigatingCancelEventArgs : CancelEventArgs
    {
        internal NavigatingCancelEventArgs(Uri uri, NavigationMode mode)
        {
            Uri = uri;
            NavigationMode = mode;
        }

        public Uri Uri { get; private set; }
        public NavigationMode NavigationMode { get; private set; }
    }

    public sealed class NavigationFailedEventArgs : EventArgs
    {
        internal NavigationFailedEventArgs(Uri uri, Exception error)
        {
            Uri = uri;
            Exception = error;
        }

        public Uri Uri { get; private set; }
        public Exception Exception { get; private set; }
    }

    public sealed class JournalEntry : DependencyObject
    {
        internal JournalEntry(Uri source, object content)
        {
            Source = source;
            Content = content;
        }

        public Uri Source { get; private set; }
        /// <summary>
        /// Holds the page so GoBack can show the same instance again. It is null for entries added
        /// by RestoreBackStack, which makes the page anew.
        /// </summary>
        internal object Content;
    }

    public sealed class JournalEntryRemovedEventArgs : EventArgs
    {
        internal JournalEntryRemovedEventArgs(JournalEntry entry)
        {
            Entry = entry;
        }

        public JournalEntry Entry { get; private set; }
    }
}
