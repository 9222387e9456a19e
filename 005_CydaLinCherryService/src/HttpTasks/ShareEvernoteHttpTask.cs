/*
 * Posts a share request as a form-encoded body and maps the server's reply to an XGErrorStatus.
 * The constructor picks one of two endpoint constants by the bundle's IsGlobal flag and hands it
 * to the base task. ResolveUri builds the full address from the API base URL, the base class's
 * segment field and the API format. Execute sets the headers, shows the global busy indicator,
 * attaches the completion handler and then starts the upload, so the handler is in place before
 * UploadStringAsync can complete.
 */
namespace CydaLin.Cherry.Service.HttpTasks
{
    using Framework.Phone;
    using Params;
    using System;
    using System.Net;
    using Async;
    using Models;

    public class ShareEvernoteHttpTask:AsyncHttpTask<XGErrorStatus>
    {
        private ShareEvernoteBundle param;
        public ShareEvernoteHttpTask(ShareEvernoteBundle param)
            : base(param.IsGlobal ? Constants.Url_Share_Evernote : Constants.Url_Share_YinXiang)
        {
            this.param = param;
        }

        protected override string GetParameter()
        {
            return param.ToString();
        }

        protected override Uri ResolveUri()
        {
            var baseUrl = Constants.Api_Base_Url;
            // The address is base + segment + "." + format; for example base "B/", segment "S" and
            // format "F" give "B/S.F".
            var url = string.Format("{0}{1}.{2}", baseUrl, segment, Constants.Api_Format);
            return new Uri(url);
        }

        public override void Execute()
        {
            string param = GetParameter();

            this.client.Headers[HttpRequestHeader.ContentLength] = param.Length.ToString();
            this.client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";

            GlobalIndicator.Instance.StartBusy("", true);
            this.client.UploadStringCompleted += (sender, e) =>
                {
                    // The indicator is stopped first in the handler, so it is cleared on both the
                    // fault path and the success path.
                    GlobalIndicator.Instance.StopBusy();
                    // A cancelled upload is treated as a fault just like an error.
                    if (e.Error != null || e.Cancelled)
                    {
                        this.isFaulted = true;
                        this.OnFault(new Async.FaultEventArgs(e.Error));
                    }
                    else
                    {
                        this.isCompleted = true;
                        this.OnCompleted(new CompleteEventArgs<XGErrorStatus>(this.GetResult(e.Result)));
                    }
                };

            this.client.UploadStringAsync(this.ResolveUri(), "POST", param);
        }

        protected override XGErrorStatus GetResult(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return XGErrorStatus.Others;
            }

            // The reply is matched by raw substrings, not parsed as JSON. A reply containing
            // "result":true gives Success even if it also holds an error code, because that check
            // runs first. A reply with only the quoted 10001 error code gives Expired. Anything
            // else, including empty text, gives Others.
            if (value.Contains("\"result\":true"))
            {
                return XGErrorStatus.Success;
            }
            if (value.Contains("\"error_code\":\"10001\""))
            {
                return XGErrorStatus.Expired;
            }

            return XGErrorStatus.Others;
        }
    }
}
