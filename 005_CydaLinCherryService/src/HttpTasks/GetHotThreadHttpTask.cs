/*
 * Requests hot threads with the bundle's string form as the parameter and deserializes the JSON
 * reply into HotThreadStatus items rather than plain Status items.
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

    public class GetHotThreadHttpTask : AsyncHttpTask<ObservableCollection<HotThreadStatus>>
    {
        private GetHotTheadBundle bundle;

        public GetHotThreadHttpTask(GetHotTheadBundle bundle)
            : base(Constants.Url_Get_HotThread)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

         /// <summary>
         /// Reports false to the base class, so this request is flagged as not long-running,
         /// matching the cover-page and favorites tasks.
         /// </summary>
         protected override bool IsLongRunning
        {
            get
            {
                return false;
            }
        }

        protected override ObservableCollection<HotThreadStatus> GetResult(string value)
        {
            // Null or empty reply text yields null; any other text goes to JsonHelper unchanged.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            System.Collections.ObjectModel.ObservableCollection<Service.Models.HotThreadStatus> rlt = JsonHelper.Deserialize<ObservableCollection<HotThreadStatus>>(value);
            return rlt;
        }
    }
}
