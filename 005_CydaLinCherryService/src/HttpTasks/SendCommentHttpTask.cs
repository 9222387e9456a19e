/*
 * Sends a comment with the bundle's string form as the parameter. It maps the raw reply text to an
 * XGErrorStatus by substring checks rather than by deserializing it.
 */
using System;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class SendCommentHttpTask : AsyncHttpTask<XGErrorStatus>
    {
        private SendCommentBundle bundle;
        public SendCommentHttpTask(SendCommentBundle bundle)
            : base(Constants.Url_Send_Comment)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        protected override XGErrorStatus GetResult(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return XGErrorStatus.Others;
            }
            // The checks run in order, so a true result wins even if an error code also appears.
            // Error code 10001 maps to Expired and 10004 to SendSameContent. Anything else,
            // including an empty reply, maps to Others.
            if (value.Contains("\"result\":true"))
            {
                return XGErrorStatus.Success;
            }
            else if (value.Contains("\"error_code\":\"10001\""))
            {
                return XGErrorStatus.Expired;
            }
            else if (value.Contains("\"error_code\":\"10004\"")){
                return XGErrorStatus.SendSameContent;
            }
            return XGErrorStatus.Others;
        }
    }
}
