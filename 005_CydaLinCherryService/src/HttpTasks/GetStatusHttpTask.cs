/*
 * Requests statuses from the status endpoint using a StatusGetBundle, the same bundle type as the
 * home-timeline task, and deserializes the JSON reply into a Status collection.
 */
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class GetStatusHttpTask : AsyncHttpTask<ObservableCollection<Status>>
    {
        private StatusGetBundle param;
        public GetStatusHttpTask(StatusGetBundle param)
            : base(Constants.Url_Get_Status)
        {
            this.param = param;
        }

        protected override string GetParameter()
        {
            return param.ToString();
        }

        protected override ObservableCollection<Status> GetResult(string value)
        {
            // An empty reply becomes null rather than an empty collection.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            var rlt = JsonHelper.Deserialize<ObservableCollection<Status>>(value);
            return rlt;
        }
    }
}
