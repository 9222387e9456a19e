/*
 * Requests statuses from the public-line endpoint with the bundle's string form as the parameter
 * and deserializes the JSON reply into a Status collection.
 */
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class GetUdidLineHttpTask : AsyncHttpTask<ObservableCollection<Status>>
    {
        /// <summary>
        /// The bundle is a GetUdidLineBundle, while the endpoint constant passed to the base is the
        /// public-line one.
        /// </summary>
        private GetUdidLineBundle param;
        public GetUdidLineHttpTask(GetUdidLineBundle param)
            : base(Constants.Url_Public_Line_Status)
        {
            this.param = param;
        }

        protected override string GetParameter()
        {
            return param.ToString();
        }

        protected override ObservableCollection<Status> GetResult(string value)
        {
            // An empty reply maps to null rather than an empty list.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            var rlt = JsonHelper.Deserialize<ObservableCollection<Status>>(value);
            return rlt;
        }
    }
}
