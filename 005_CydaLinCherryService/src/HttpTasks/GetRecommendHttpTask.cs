/*
 * Requests recommended sections with the bundle's string form as the parameter and deserializes
 * the JSON reply into SectionLite items. Unlike the section-list tasks, it caches nothing.
 */
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class GetRecommendHttpTask: AsyncHttpTask<ObservableCollection<SectionLite>>
    {
        private GetRecommendBundle bundle;

        public GetRecommendHttpTask(GetRecommendBundle bundle)
            : base(Constants.Url_Get_Recommend)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        protected override ObservableCollection<SectionLite> GetResult(string value)
        {
            // A null or empty reply returns null; otherwise JsonHelper's result is returned
            // directly.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            return JsonHelper.Deserialize<ObservableCollection<SectionLite>>(value);
        }
    }
}
