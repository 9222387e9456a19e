// Stands in for the phone platform type System.Windows.Navigation.NavigationService: creates the page the URI names
// (the x:Class of the embedded .xaml), keeps the back stack; each navigation completes on the UI queue.
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.Phone.Controls;

namespace System.Windows.Navigation
{
    /// <summary>
    /// Turns a page URI into the class named by x:Class in the .xaml resource at that path,
    /// ignoring any query, and creates it on a later dispatcher turn. A missing resource or class
    /// raises NavigationFailed. Type lookups are cached per path, including paths that found
    /// nothing.
    /// </summary>
    public sealed class NavigationService
    {
        private static readonly Dictionary<string, Type> pageTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private readonly Frame frame;
        private readonly List<JournalEntry> backStack = new List<JournalEntry>();
        private int pending;

        internal NavigationService(Frame frame)
        {
            this.frame = frame;
        }

        public Uri CurrentSource { get; private set; }

        public Uri Source
        {
            get { return CurrentSource; }
            set { Navigate(value); }
        }

        public bool CanGoBack
        {
            get { return backStack.Count > 0; }
        }

        /// <summary>Newest entry first, as the phone lists it.</summary>
        public IEnumerable<JournalEntry> BackStack
        {
            get { return Enumerable.Reverse(backStack).ToList(); }
        }

        public bool Navigate(Uri source)
        {
            if (!Navigating(source, NavigationMode.New)) return false;
            int ticket = ++pending;
            frame.Dispatcher.BeginInvoke(() =>
            {
                // a newer navigation stops this one, as on the phone
                if (ticket != pending)
                {
                    frame.RaiseNavigationStopped(new NavigationEventArgs(null, source));
                    return;
                }
                Type t = PageType(source);
                if (t == null)
                {
                    frame.RaiseNavigationFailed(new NavigationFailedEventArgs(source, new InvalidOperationException("No XAML file at " + source)));
                    return;
                }
                object page = Activator.CreateInstance(t, true);
                object old = frame.Content;
                if (old != null && CurrentSource != null) backStack.Add(new JournalEntry(CurrentSource, old));
                Show(page, source, NavigationMode.New, old);
            });
            return true;
        }

        public void GoBack()
        {
            if (!CanGoBack) throw new InvalidOperationException("Cannot go back.");
            JournalEntry entry = backStack[backStack.Count - 1];
            if (!Navigating(entry.Source, NavigationMode.Back)) return;
            int ticket = ++pending;
            frame.Dispatcher.BeginInvoke(() =>
            {
                if (ticket != pending || !backStack.Contains(entry)) return;
                backStack.Remove(entry);
                object left = frame.Content;
                Uri leftSource = CurrentSource;
                Show(entry.Content ?? Activator.CreateInstance(PageType(entry.Source), true), entry.Source, NavigationMode.Back, left);
                // the page left by going back is out of the journal, as on the phone
                var gone = left as PhoneApplicationPage;
                if (gone != null) gone.RemovedFromJournal(new JournalEntryRemovedEventArgs(new JournalEntry(leftSource, left)));
            });
        }

        /// <summary>After tombstoning the journal comes back as its URIs (oldest first); a page is made again when gone back to.</summary>
        internal void RestoreBackStack(IEnumerable<Uri> sources)
        {
            foreach (Uri source in sources) backStack.Add(new JournalEntry(source, null));
        }

        public JournalEntry RemoveBackEntry()
        {
            if (backStack.Count == 0) return null;
            JournalEntry entry = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            var page = entry.Content as PhoneApplicationPage;
            if (page != null) page.RemovedFromJournal(new JournalEntryRemovedEventArgs(entry));
            return entry;
        }

        internal void SwitchApp(bool leaving)
        {
            var page = frame.Content as Page;
            if (page == null) return;
            if (leaving) page.NavigatedFrom(new NavigationEventArgs(null, new Uri("app://external/")) { NavigationMode = NavigationMode.New });
            else page.NavigatedTo(new NavigationEventArgs(page, CurrentSource) { NavigationMode = NavigationMode.Back });
        }

        private bool Navigating(Uri uri, NavigationMode mode)
        {
            var e = new NavigatingCancelEventArgs(uri, mode);
            frame.RaiseNavigating(e);
            return !e.Cancel;
        }

        private void Show(object page, Uri source, NavigationMode mode, object old)
        {
            var oldPage = old as Page;
            var args = new NavigationEventArgs(page, source) { NavigationMode = mode };
            if (oldPage != null) oldPage.NavigatedFrom(args);
            CurrentSource = source;
            var p = page as Page;
            if (p != null)
            {
                p.NavigationService = this;
                if (mode == NavigationMode.New || p.NavigationContext == null) p.NavigationContext = new NavigationContext(Query(source));
            }
            frame.Content = page;
            if (p != null) p.NavigatedTo(args);
            frame.RaiseNavigated(args);
        }

        private static IDictionary<string, string> Query(Uri uri)
        {
            var q = new Dictionary<string, string>();
            string s = uri.OriginalString;
            int i = s.IndexOf('?');
            if (i < 0) return q;
            foreach (string pair in s.Substring(i + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string k = eq < 0 ? pair : pair.Substring(0, eq);
                q[Uri.UnescapeDataString(k)] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            return q;
        }

        /// <summary>The class named by x:Class in the .xaml the URI names ("/Page.xaml", "/Assembly;component/Page.xaml").</summary>
        private static Type PageType(Uri uri)
        {
            string s = uri.OriginalString;
            int q = s.IndexOf('?');
            if (q >= 0) s = s.Substring(0, q);
            lock (pageTypes)
            {
                Type t;
                if (pageTypes.TryGetValue(s, out t)) return t;
            }
            Type found = null;
            Stream xaml = Application.OpenResource(s);
            if (xaml != null)
            {
                string cls = XamlLoader.ClassOf(xaml);
                if (cls != null)
                    found = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).Select(a => a.GetType(cls)).FirstOrDefault(x => x != null);
            }
            lock (pageTypes) pageTypes[s] = found;
            return found;
        }
    }
}
