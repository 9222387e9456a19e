/*
 * Requests hot statuses with the bundle's string form as the parameter and deserializes the JSON
 * reply into a Status collection. Unlike the cover-page and favorites tasks, it keeps the base
 * IsLongRunning value.
 */
namespace CydaLin.Cherry.Service.HttpTasks
{
    using System.Collections.ObjectModel;
    using CydaLin.Cherry.Framework.Phone;
    using CydaLin.Cherry.Framework.Utils;
    using CydaLin.Cherry.Service;
    using CydaLin.Cherry.Service.Async;
    using CydaLin.Cherry.Service.Models;
    using CydaLin.Cherry.Service.Params;

    public class GetHotStatusHttpTask : AsyncHttpTask<ObservableCollection<Status>>
    {
        private GetHotStatusBundle bundle;

        public GetHotStatusHttpTask(GetHotStatusBundle bundle)
            : base(Constants.Url_Get_HotStatus)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        protected override ObservableCollection<Status> GetResult(string value)
        {
            // A null or empty reply returns null rather than an empty collection.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            ObservableCollection<Status> rlt = JsonHelper.Deserialize<ObservableCollection<Status>>(value);
            return rlt;
        }
    }
}
