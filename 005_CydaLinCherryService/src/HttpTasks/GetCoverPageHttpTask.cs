/*
 * Requests cover-page statuses with the bundle's string form as the parameter and deserializes the
 * JSON reply into a collection of Status items, returning null for an empty reply.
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

    public class GetCoverPageHttpTask : AsyncHttpTask<ObservableCollection<Status>>
    {
        private GetCoverPageBundle bundle;

        public GetCoverPageHttpTask(GetCoverPageBundle bundle)
            : base(Constants.Url_Get_CoverPage)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return this.bundle.ToString();
        }

        protected override ObservableCollection<Status> GetResult(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            ObservableCollection<Status> result = JsonHelper.Deserialize<ObservableCollection<Status>>(value);
            return result;
        }

        /// <summary>
        /// Reports false to the base class, marking this request as not long-running. The
        /// cover-page, favorites and hot-thread tasks override it this way, while the other tasks
        /// here keep the base value.
        /// </summary>
        protected override bool IsLongRunning
        {
            get
            {
                return false;
            }
        }
    }
}
