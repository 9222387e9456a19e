/*
 * Base class for tasks that fetch one API reply as text with WebClient and turn it into a typed
 * result. A subclass supplies the path segment, the query string (GetParameter) and the parser
 * (GetResult). ResolveUri joins these with the base URL, and Execute starts the download. The
 * completion handler then sends the outcome to one of three events: a cancellation goes to
 * Canceled, a network error or parse exception goes to Faulted, and a parsed reply goes to
 * Completed. Completed and Faulted are posted through the UI dispatcher, which also stops the busy
 * indicator that Execute starts for long-running tasks; Canceled is raised directly.
 */
using System;
using System.Net;
using System.Windows;
using CydaLin.Cherry.Service.Caching;
using CydaLin.Cherry.Framework.Phone;
using System.Threading;

namespace CydaLin.Cherry.Service.Async
{
    /*
     * Represents an operation that requires Internet access.
     * AsyncHttpTask run in the background thread.
     */
    public abstract class AsyncHttpTask<TResult> : AsyncTask<TResult>
    {
        /// <summary>
        /// The four slots hold the base URL, the segment, the format extension and the query, in
        /// that order.
        /// </summary>
        private static string urlPattern = "{0}{1}.{2}?{3}";

        protected string segment;
        /// <summary>
        /// Each task owns one WebClient, so one task maps to one request, and Cancel acts on this
        /// client.
        /// </summary>
        protected WebClient client;
        private ICache storeCache;

        protected abstract string GetParameter();

        protected abstract TResult GetResult(string value);

        public AsyncHttpTask(string segment)
        {
            this.client = new WebClient();
            this.segment = segment;
            // Cache.GetCache(CachePolicy.File) returns a new FileSystemCache; subclasses reach it
            // through StoreCache to save parsed replies.
            this.storeCache = Cache.GetCache(CachePolicy.File);
        }

        public override void Execute()
        {
            if (this.IsLongRunning)
                GlobalIndicator.Instance.StartBusy("", true);
            this.client.DownloadStringAsync(this.ResolveUri());
            this.client.DownloadStringCompleted += delegate(Object sender, DownloadStringCompletedEventArgs e)
            {
                if (e.Cancelled)
                {
                    if (this.IsLongRunning)
                        Deployment.Current.Dispatcher.BeginInvoke(() => GlobalIndicator.Instance.StopBusy());
                    // Cancel() has already set isCanceled and raised Canceled, so this check keeps
                    // the event from firing twice; a cancellation that did not go through Cancel()
                    // is reported here.
                    if (!this.isCanceled)
                    {
                        this.isCanceled = true;
                        this.OnCanceled(new CancelEventArgs());
                    }
                }
                else if (e.Error != null)
                {
                    this.Fault(e.Error);
                }
                else
                {
                    // isCompleted is set before parsing, so a reply that then fails to parse
                    // leaves both IsCompleted and IsFaulted true.
                    this.isCompleted = true;
                    // GetResult runs on a pool thread, so JSON parsing and any cache writes a
                    // subclass does there stay off the thread that raised the download event.
                    ThreadPool.QueueUserWorkItem((object obj) =>
                        {
                            TResult result;
                            try
                            {
                                result = this.GetResult(e.Result);
                            }
                            catch (Exception ex)
                            {
                                // An exception from GetResult, including one from a subclass's
                                // cache write, becomes a Faulted event instead of escaping on the
                                // pool thread.
                                this.Fault(ex);
                                return;
                            }
                            // Completed handlers and the busy indicator are touched only on the UI
                            // thread.
                            Deployment.Current.Dispatcher.BeginInvoke(() =>
                            {
                                if (this.IsLongRunning)
                                    GlobalIndicator.Instance.StopBusy();
                                this.OnCompleted(new CompleteEventArgs<TResult>(result));
                            });
                        });
                }
            };
        }

        /// <summary>
        /// Stops the busy indicator and raises Faulted, on the UI thread.
        /// </summary>
        private void Fault(Exception error)
        {
            // The flag is set on the calling thread before the event is posted, so IsFaulted can
            // read true before Faulted handlers run.
            this.isFaulted = true;
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                if (this.IsLongRunning)
                    GlobalIndicator.Instance.StopBusy();
                this.OnFault(new FaultEventArgs(error));
            });
        }

        /// <summary>
        /// For tasks that handle their own reply on the UI thread: the parsed reply goes to
        /// Completed, and a reply that does not parse goes to Faulted.
        /// </summary>
        protected void CompleteWith(string value)
        {
            TResult result;
            try
            {
                // Unlike the Execute path, this parses on the caller's thread, raises events
                // directly and leaves the busy indicator alone.
                result = this.GetResult(value);
            }
            catch (Exception ex)
            {
                this.isFaulted = true;
                this.OnFault(new FaultEventArgs(ex));
                return;
            }
            this.isCompleted = true;
            this.OnCompleted(new CompleteEventArgs<TResult>(result));
        }

        /// <summary>
        /// Canceled is raised synchronously on the caller's thread; the busy indicator is stopped
        /// later, when the completion handler sees the cancelled download.
        /// </summary>
        public override void Cancel()
        {
            this.isCanceled = true;
            this.client.CancelAsync();
            this.OnCanceled(new CancelEventArgs());
        }

        protected ICache StoreCache
        {
            get
            {
                return storeCache;
            }
        }

        /// <summary>
        /// Virtual so a task can build its own address; GetParameter's text is inserted as is, so
        /// it must already be a ready query string.
        /// </summary>
        protected virtual Uri ResolveUri()
        {
            string apiBaseUrl = Constants.Api_Base_Url;
            // With segment "/i/section/add", format "json" and parameter "x=1", the URL is the
            // base URL followed by "/i/section/add.json?x=1".
            string targetUrl = String.Format(urlPattern, apiBaseUrl, this.segment, Constants.Api_Format, this.GetParameter());
            return new Uri(targetUrl);
        }
    }
}
