/*
 * Posts a share request for the note service to its endpoint as a form-encoded body and maps the
 * reply to an XGErrorStatus. ResolveUri joins the API base URL, Constants.Url_Share_YouDaoNote and
 * the API format, which is the same constant the constructor gives the base. Execute shows the
 * global busy indicator and builds the parameter. It then sets the Content-Length and Content-Type
 * headers, attaches the completion handler and starts the POST. The handler stops the indicator
 * and then reports either a fault or a completed result.
 */
namespace CydaLin.Cherry.Service.HttpTasks
{
    using Framework.Phone;
    using Params;
    using System;
    using System.Net;
    using Async;
    using Models;
    public class ShareYouDaoNoteHttpTask:AsyncHttpTask<XGErrorStatus>
    {
        private ShareYouDaoNoteBundle param;
        public ShareYouDaoNoteHttpTask(ShareYouDaoNoteBundle param)
            : base(Constants.Url_Share_YouDaoNote)
        {
            this.param = param;
        }

        protected override Uri ResolveUri()
        {
            var baseUrl = Constants.Api_Base_Url;
            var url = string.Format("{0}{1}.{2}",baseUrl, Constants.Url_Share_YouDaoNote, Constants.Api_Format);
            return new Uri(url);
        }

        protected override string GetParameter()
        {
            return param.ToString();
        }

       

        public override void Execute()
        {
            // Here the indicator starts before the parameter is built, while the Evernote task
            // starts it after setting the headers.
            GlobalIndicator.Instance.StartBusy("", true);
            string param = GetParameter();

            this.client.Headers[HttpRequestHeader.ContentLength] = param.Length.ToString();
            this.client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";

            this.client.UploadStringCompleted += (sender, e) =>
                {
                    GlobalIndicator.Instance.StopBusy();
                    // Both an error and a cancellation go to OnFault; e.Result is read only on the
                    // other branch.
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

            // The checks run in this order: "result":true gives Success, then the quoted 10001
            // error code gives Expired, and everything else gives Others. A reply such as
            // {"result":false} therefore gives Others.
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
