/*
 * Posts to the show-ads endpoint with the bundle's string form as the parameter and deserializes
 * the reply into one Result object.
 */
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class GetShowAdsHttpTask : AsyncHttpTask<Result>
    {
        private GetShowAdsBundle bundle;

        public GetShowAdsHttpTask(GetShowAdsBundle bundle)
            : base(Constants.Url_Get_ShowAds)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        protected override Result GetResult(string value)
        {
            // An empty reply returns null, so callers need a null check before reading the Result.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            return JsonHelper.Deserialize<Result>(value);
        }
    }
}
