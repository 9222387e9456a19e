/*
 * Posts a SyncFavoriteBundle to the Url_Sync_Favorite endpoint and reports the JSON reply as a
 * Result. Execute sets the form-encoded headers and attaches a completion handler. It then starts
 * the upload to the address built by ResolveUri. On success the reply text goes to the base
 * class's CompleteWith, and GetResult turns that text into a Result. Unlike
 * SyncDestroyfavHttpTask, the handler does not test e.Cancelled, and the task reports itself as
 * not long-running.
 */
namespace CydaLin.Cherry.Service.HttpTasks
{
    using Async;
    using CydaLin.Cherry.Framework.Phone;
    using CydaLin.Cherry.Framework.Utils;
    using Params;
    using Models;
    using System;
    using System.Net;

    public class SyncFavoriteHttpTask:AsyncHttpTask<Result>
    {
         /// <summary>
         /// Its ToString output becomes the form-encoded POST body.
         /// </summary>
         private SyncFavoriteBundle bundle;

         /// <summary>
         /// 27关注分享
         /// </summary>
        public SyncFavoriteHttpTask(SyncFavoriteBundle bundle) : base(Constants.Url_Sync_Favorite)
        {
            this.bundle = bundle;
        }
        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        /// <summary>
        /// Overrides the base flag so that this task is marked as not long-running.
        /// </summary>
        protected override bool IsLongRunning
        {
            get
            {

                return false;
            }
        }

        public override void Execute()
        {
            string param = GetParameter();

            // Content-Length is taken from the parameter string's Length, and the body is sent as
            // form data.
            this.client.Headers[HttpRequestHeader.ContentLength] = param.Length.ToString();
            this.client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";

            this.client.UploadStringCompleted += (sender, e) =>
            {
                // Cancellation is not checked; a network, server or reply parse error goes to OnFault.
                if (e.Error != null)
                {
                    this.isFaulted = true;
                    this.OnFault(new Async.FaultEventArgs(e.Error));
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
            // Joins the API base URL, the endpoint constant and the format with a dot before the
            // format, in the same way as the other sync tasks.
            var url = string.Format("{0}{1}.{2}", baseUrl, Constants.Url_Sync_Favorite, Constants.Api_Format);
            return new Uri(url);
        }

        /// <summary>
        /// Null on empty reply; a deserialise failure is not caught here and the completed
        /// handler reports it through OnFault.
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
