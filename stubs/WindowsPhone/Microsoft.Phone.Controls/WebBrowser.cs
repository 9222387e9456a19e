// Stands in for the phone platform types Microsoft.Phone.Controls.WebBrowser and NavigatingEventArgs: really fetches over HTTP, one redirect hop at a time, without script.
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using Windows.Foundation;

namespace Microsoft.Phone.Controls
{
    /// <summary>
    /// Has no Source, NavigateToString or IsScriptEnabled here, unlike the platform control. Pages
    /// are only fetched as text, never rendered, and cookies live in this control's own container.
    /// </summary>
    public class WebBrowser : Control
    {
        private CookieContainer cookies = new CookieContainer();
        private int navigation;
        private string html;

        public event EventHandler<NavigatingEventArgs> Navigating;
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationEventArgs> LoadCompleted;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>Raises Navigating for the address and for every redirect hop, then Navigated and LoadCompleted (or NavigationFailed), all on the UI thread.</summary>
        public void Navigate(Uri uri)
        {
            int id = Interlocked.Increment(ref navigation);
            Dispatcher ui = Deployment.Current.Dispatcher;
            ui.BeginInvoke(() => Hop(uri, id, ui));
        }

        public string SaveToString()
        {
            return html;
        }

        public object InvokeScript(string scriptName, params string[] args)
        {
            // Always throws here, unlike the platform browser, which calls the named script
            // function in the loaded page when script is enabled.
            throw new NotSupportedException("The stand-in browser runs no script.");
        }

        public IAsyncAction ClearCookiesAsync()
        {
            cookies = new CookieContainer();
            return new TaskAsync(Task.CompletedTask);
        }

        private void Hop(Uri uri, int id, Dispatcher ui)
        {
            if (id != navigation) return;
            NavigatingEventArgs e = new NavigatingEventArgs(uri);
            EventHandler<NavigatingEventArgs> navigating = Navigating;
            if (navigating != null) navigating(this, e);
            if (e.Cancel || id != navigation) return;
            CookieContainer jar = cookies;
            Interlocked.Increment(ref ui.PendingOperations);
            Task.Run(() =>
            {
                Action next;
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                    request.AllowAutoRedirect = false;
                    request.CookieContainer = jar;
                    using (HttpWebResponse response = Fetch(request))
                    {
                        int status = (int)response.StatusCode;
                        string location = response.Headers[HttpResponseHeader.Location];
                        if (status >= 300 && status < 400 && location != null)
                        {
                            Uri target = new Uri(uri, location);
                            next = () => Hop(target, id, ui);
                        }
                        else
                        {
                            Encoding encoding = string.IsNullOrEmpty(response.CharacterSet) ? Encoding.UTF8 : Encoding.GetEncoding(response.CharacterSet);
                            using (StreamReader reader = new StreamReader(response.GetResponseStream(), encoding))
                            {
                                string page = reader.ReadToEnd();
                                next = () => Loaded(uri, page, id);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    next = () => Failed(uri, ex, id);
                }
                ui.BeginInvoke(next);
                Interlocked.Decrement(ref ui.PendingOperations);
            });
        }

        /// <summary>An HTTP error status is still a page to show.</summary>
        private static HttpWebResponse Fetch(HttpWebRequest request)
        {
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                return (HttpWebResponse)ex.Response;
            }
        }

        private void Loaded(Uri uri, string page, int id)
        {
            if (id != navigation) return;
            html = page;
            EventHandler<NavigationEventArgs> navigated = Navigated, loadCompleted = LoadCompleted;
            if (navigated != null) navigated(this, new NavigationEventArgs(page, uri));
            if (loadCompleted != null) loadCompleted(this, new NavigationEventArgs(page, uri));
        }

        private void Failed(Uri uri, Exception error, int id)
        {
            if (id != navigation) return;
            EventHandler<NavigationFailedEventArgs> failed = NavigationFailed;
            if (failed != null) failed(this, new NavigationFailedEventArgs(uri, error));
        }
    }

    public class NavigatingEventArgs : CancelEventArgs
    {
        internal NavigatingEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }
    }
}
