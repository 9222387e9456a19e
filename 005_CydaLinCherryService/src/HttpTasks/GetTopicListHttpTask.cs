/*
 * Requests the topic list with the bundle's string form as the parameter and deserializes the JSON
 * reply into a Topic collection.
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
    public class GetTopicListHttpTask : AsyncHttpTask<ObservableCollection<Topic>>
    {
        /// <summary>
        /// This field is public, unlike the private bundles in the sibling tasks, so callers can
        /// read or replace it after construction. Replacing it changes what GetParameter returns.
        /// </summary>
        public GetTopicListBundle param;
        
        public GetTopicListHttpTask(GetTopicListBundle param)
            : base(Constants.Url_Get_TopicList)
        {
            this.param = param;
        }
        
        protected override string GetParameter()
        {
            return param.ToString();
        }

        protected override ObservableCollection<Topic> GetResult(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            return JsonHelper.Deserialize<ObservableCollection<Topic>>(value);
        }
    }
}
