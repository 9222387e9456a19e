/*
 * Shares to Douban through the API and maps the reply text to an XGErrorStatus without parsing
 * JSON.
 */
using System;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class ShareDouBanBroadcastHttpTask : AsyncHttpTask<XGErrorStatus>
    {

        private ShareDouBanBroadcastBundle param;

        public ShareDouBanBroadcastHttpTask(ShareDouBanBroadcastBundle param):base(Constants.Url_Share_DouBanBroadcast)
        {
            this.param = param;  
        }
        protected override string GetParameter()
        {
            return param.ToString();
        }

        protected override XGErrorStatus GetResult(string value)
        {
            if (String.IsNullOrEmpty(value))
                return XGErrorStatus.Others;
            // Success is tested before the error code, so a reply containing both "result":true
            // and "error_code":"10001" counts as Success. An empty reply and any other reply map
            // to Others.
            if (value.Contains("\"result\":true"))
                return XGErrorStatus.Success;
            if (value.Contains("\"error_code\":\"10001\""))
            {
                return XGErrorStatus.Expired;
            }
            return XGErrorStatus.Others;
        }
    }
}
