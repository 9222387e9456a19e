/*
 * Requests favorites with the bundle's string form as the parameter and deserializes the JSON
 * reply into a Status collection.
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

    public class GetFavoritesHttpTask : AsyncHttpTask<ObservableCollection<Status>>
    {
        private GetFavoritesBundle bundle;

        public GetFavoritesHttpTask(GetFavoritesBundle bundle)
            : base(Constants.Url_Get_Favorites)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        /// <summary>
        /// Returns false so the base class treats this request as not long-running, the same
        /// setting as the cover-page task.
        /// </summary>
        protected override bool IsLongRunning
        {
            get
            {
                return false;
            }
        }

        protected override ObservableCollection<Status> GetResult(string value)
        {
            // An empty reply maps to null rather than an empty list, so callers that bind the
            // result should handle null.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            ObservableCollection<Status> rlt = JsonHelper.Deserialize<ObservableCollection<Status>>(value);
            return rlt;
        }
    }
}
