/*
 * Requests the home timeline: the StatusGetBundle's string form is the request parameter, and the
 * JSON reply becomes a collection of Status items.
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
    public class GetHomeTimelineHttpTask : AsyncHttpTask<ObservableCollection<Status>>
    {
        /// <summary>
        /// The same bundle type drives GetStatusHttpTask, which differs only in the endpoint
        /// constant passed to the base.
        /// </summary>
        private StatusGetBundle param;

        public GetHomeTimelineHttpTask(StatusGetBundle param)
            : base(Constants.Url_Get_Home_TimeLine)
        {
            this.param = param;
        }

        protected override string GetParameter()
        {
            return param.ToString();
        }

        protected override ObservableCollection<Status> GetResult(string value)
        {
            // An empty reply gives null.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            var rlt = JsonHelper.Deserialize<ObservableCollection<Status>>(value);
            return rlt;
        }
    }
}
