/*
 * Requests statuses for a topic with the bundle's string form as the parameter and deserializes
 * the JSON reply into a Status collection.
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
    public class GetTopicStatusHttpTask : AsyncHttpTask<ObservableCollection<Status>>
    {
        /// <summary>
        /// The bundle is held for the task's lifetime, and GetParameter reads it each time it is
        /// called.
        /// </summary>
        private GetTopicStatusBundle param;

        public GetTopicStatusHttpTask(GetTopicStatusBundle param)
            : base(Constants.Url_Get_TopicStatus)
        {
            this.param = param;
        }

        protected override string GetParameter()
        {
            return param.ToString();
        }

        protected override ObservableCollection<Status> GetResult(string value)
        {
            // A null or empty reply yields null. Unlike SectionLoginHttpTask, this task does not
            // catch malformed JSON.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            ObservableCollection<Status> rlt = JsonHelper.Deserialize<ObservableCollection<Status>>(value);
            return rlt;
        }
    }


}
