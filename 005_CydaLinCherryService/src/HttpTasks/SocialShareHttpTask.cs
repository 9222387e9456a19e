/*
 * Sends a social share request built from a SocialShareBundle and maps the reply to an
 * XGErrorStatus. It overrides neither Execute nor ResolveUri, so the request itself is left to the
 * base task.
 */
namespace CydaLin.Cherry.Service.HttpTasks
{
    using System;
    using Framework.Phone;
    using Params;
    using Async;
    using Models;
    public class SocialShareHttpTask:AsyncHttpTask<XGErrorStatus>
    {
        private SocialShareBundle param;
        public SocialShareHttpTask(SocialShareBundle param):base(Constants.Url_Share_Social)
        {
            this.param = param;
        }

        protected override string GetParameter()
        {
            return param.ToString();
        }      
       
        protected override XGErrorStatus GetResult(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return XGErrorStatus.Others;
            }

            // These are substring tests on the raw text. Success is checked before Expired, and an
            // empty or unmatched reply gives Others.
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
