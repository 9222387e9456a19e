// Stands in for the phone platform type Microsoft.Phone.BackgroundTransfer.BackgroundTransferService: really downloads into the isolated store.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Microsoft.Phone.BackgroundTransfer
{
    public static class BackgroundTransferService
    {
        private static readonly List<BackgroundTransferRequest> requests = new List<BackgroundTransferRequest>();

        public static IEnumerable<BackgroundTransferRequest> Requests
        {
            get { lock (requests) return requests.ToArray(); }
        }

        public static BackgroundTransferRequest Find(string requestId)
        {
            lock (requests) return requests.FirstOrDefault(r => r.RequestId == requestId);
        }

        public static void Add(BackgroundTransferRequest request)
        {
            // Checks only for a missing location, unlike the platform, which also requires the
            // location to lie under /shared/transfers and limits how many requests an app may
            // queue.
            if (request.DownloadLocation == null)
                throw new InvalidOperationException("DownloadLocation must be set.");
            lock (requests)
            {
                if (requests.Contains(request))
                    throw new InvalidOperationException("The request has already been added.");
                requests.Add(request);
            }
            Dispatcher ui = Deployment.Current.Dispatcher;
            Interlocked.Increment(ref ui.PendingOperations);
            Task.Run(() => Download(request, ui));
        }

        public static void Remove(BackgroundTransferRequest request)
        {
            lock (requests)
            {
                if (!requests.Remove(request))
                    throw new InvalidOperationException("The request is not in the queue.");
            }
            request.Removed = true;
        }

        /// <summary>
        /// Runs as a task inside this process and ends with it, unlike the platform service, which
        /// keeps transferring after the app closes. It never waits for Wi-Fi or power and sets no
        /// byte counts before raising progress.
        /// </summary>
        private static void Download(BackgroundTransferRequest request, Dispatcher ui)
        {
            long statusCode = 0;
            Exception error = null;
            // the body goes to a file of its own; it takes the download location's place when the transfer completes
            string location = request.DownloadLocation.OriginalString.TrimStart('/');
            string part = location + "." + request.RequestId + ".part";
            try
            {
                Post(ui, request, () => { request.TransferStatus = TransferStatus.Transferring; request.RaiseStatusChanged(); });
                HttpWebRequest web = (HttpWebRequest)WebRequest.Create(request.RequestUri);
                web.Method = request.Method;
                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)web.GetResponse();
                }
                catch (WebException ex) when (ex.Response is HttpWebResponse)
                {
                    statusCode = (long)((HttpWebResponse)ex.Response).StatusCode;
                    ex.Response.Dispose();
                    throw;
                }
                using (response)
                using (Stream body = response.GetResponseStream())
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                using (IsolatedStorageFileStream file = store.CreateFile(part))
                {
                    statusCode = (long)response.StatusCode;
                    long total = response.ContentLength, received = 0;
                    byte[] buffer = new byte[16384];
                    int n;
                    while (!request.Removed && (n = body.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        file.Write(buffer, 0, n);
                        received += n;
                        Post(ui, request, request.RaiseProgressChanged);
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            finally
            {
                ui.BeginInvoke(() =>
                {
                    using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        bool done = !request.Removed && error == null && store.FileExists(part);
                        if (done && store.FileExists(location)) store.DeleteFile(location);
                        if (done) store.MoveFile(part, location);
                        else if (store.FileExists(part)) store.DeleteFile(part);
                    }
                    if (request.Removed) return;
                    request.StatusCode = statusCode;
                    request.TransferStatus = TransferStatus.Transferred;
                    request.RaiseStatusChanged();
                });
                Interlocked.Decrement(ref ui.PendingOperations);
            }
        }

        /// <summary>Raises on the UI thread, as the phone did, unless the request was removed meanwhile.</summary>
        private static void Post(Dispatcher ui, BackgroundTransferRequest request, Action raise)
        {
            ui.BeginInvoke(() =>
            {
                if (!request.Removed) raise();
            });
        }
    }
}
