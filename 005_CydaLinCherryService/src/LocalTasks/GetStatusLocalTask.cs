/*
 * Reads the statuses cached for one section. The store key is a format string filled with the
 * bundle's SectionID and SectionType, so each section and type pair has its own entry. This
 * matches the key that SaveStatusLocalTask writes.
 */
namespace CydaLin.Cherry.Service.LocalTasks
{
    using CydaLin.Cherry.Service.Async;
    using Models;
    using Params;
    using System.Collections.ObjectModel;

    public class GetStatusLocalTask : AsyncLocalTask<ObservableCollection<Status>>
    {
        private StatusGetBundle param;

        public GetStatusLocalTask(StatusGetBundle param) : base(Constants.Path_Statuses_For_Section)
        {
            this.param = param;
        }

        protected override ObservableCollection<Status> DoExecute()
        {
            // For example, a StoreKey of "s_{0}_{1}" with SectionID "7" and SectionType "2" reads
            // the entry "s_7_2".
            ObservableCollection<Status> reuslt = StoreCache.Get<ObservableCollection<Status>>(string.Format(StoreKey, param.SectionID, param.SectionType));
            return reuslt;
        }
    }

}
