/*
 * Requests app recommendations, sending the bundle's string form as the parameter and
 * deserializing the JSON reply into an observable collection of AppRecommend items.
 */
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Bundle;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class GetAppRecommendHttpTask : AsyncHttpTask<ObservableCollection<AppRecommend>>
    {
        private GetAppRecommendBundle bundle;

        public GetAppRecommendHttpTask(GetAppRecommendBundle bundle)
            : base(Constants.Url_Get_App_Recommend)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        protected override ObservableCollection<AppRecommend> GetResult(string value)
        {
            // An empty or null reply yields null rather than an empty collection, so callers must
            // check for null before binding the list.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            ObservableCollection<AppRecommend> result = JsonHelper.Deserialize<ObservableCollection<AppRecommend>>(value);
            return result;
        }
    }
}
