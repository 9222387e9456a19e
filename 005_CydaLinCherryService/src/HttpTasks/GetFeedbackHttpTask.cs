/*
 * Requests feedback entries with the bundle's string form as the parameter and deserializes the
 * JSON reply into a collection of FeedbackItem objects.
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
    public class GetFeedbackHttpTask : AsyncHttpTask<ObservableCollection<FeedbackItem>>
    {
        /// <summary>
        /// The request bundle is supplied at construction, and its ToString output becomes the
        /// request parameter.
        /// </summary>
        private GetFeedbackBundle bundle;

        public GetFeedbackHttpTask(GetFeedbackBundle bundle)
            : base(Constants.Url_Get_Feedback)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        protected override ObservableCollection<FeedbackItem> GetResult(string value)
        {
            // Null or empty reply text short-circuits to null, so the deserializer never sees an
            // empty string.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            ObservableCollection<FeedbackItem> rlt = JsonHelper.Deserialize<ObservableCollection<FeedbackItem>>(value);
            return rlt;
        }
    }
}
