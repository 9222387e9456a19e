/*
 * Posts a SyncFavoriteBundle to the Url_Sync_Destroyfav endpoint and reports the server's JSON
 * reply as a Result. Execute overrides the base flow: it sets a form-encoded body and attaches a
 * completion handler. It then starts the upload to the address from ResolveUri. On success the raw
 * reply text goes to the base class's CompleteWith. No busy indicator is shown, unlike the share
 * tasks.
 */
namespace CydaLin.Cherry.Service.HttpTasks
{
    using System;
    using System.Net;
    using CydaLin.Cherry.Framework.Phone;
    using CydaLin.Cherry.Framework.Utils;
    using Async;
    using Models;
    using Params;
    public class SyncDestroyfavHttpTask:AsyncHttpTask<Result>
    {
        /// <summary>
        /// Holds the request data; its ToString output is sent as the POST body.
        /// </summary>
        private SyncFavoriteBundle bundle;

        /// <summary>
        /// 26 不再关注分享
        /// </summary>
        public SyncDestroyfavHttpTask(SyncFavoriteBundle bundle) : base(Constants.Url_Sync_Destroyfav)
        {
            this.bundle = bundle;
        }
        protected override string GetParameter()
        {
            return bundle.ToString();
        }
        public override void Execute()
        {
            string param = GetParameter();

            // The headers are set on the shared client before the upload starts, so they go out
            // with this request.
            this.client.Headers[HttpRequestHeader.ContentLength] = param.Length.ToString();
            this.client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";

            this.client.UploadStringCompleted += (sender, e) =>
                {
                    // An error or a cancelled upload counts as a fault here; e.Result is read only
                    // after a successful upload.
                    if (e.Error != null || e.Cancelled)
                    {
                        this.isFaulted = true;
                        // If e.Error is null on the cancelled path, an OperationCanceledException
                        // is passed instead, so the fault always carries an exception.
                        this.OnFault(new Async.FaultEventArgs(e.Error ?? new OperationCanceledException()));
                    }                    
                    else
                    {
                        this.CompleteWith(e.Result);
                    }
                };

            this.client.UploadStringAsync(this.ResolveUri(), "POST", param);
        }
        protected override Uri ResolveUri()
        {
            var baseUrl = Constants.Api_Base_Url;
            // The address is base URL + endpoint constant + "." + format; for example "B/", "E"
            // and "F" give "B/E.F".
            var url = string.Format("{0}{1}.{2}", baseUrl, Constants.Url_Sync_Destroyfav, Constants.Api_Format);
            return new Uri(url);
        }

        /// <summary>
        /// Empty reply gives null; malformed JSON is not caught here and the completed handler
        /// reports it through OnFault.
        /// </summary>
        protected override Result GetResult(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            return JsonHelper.Deserialize<Result>(value);
        }



      
    }
}
