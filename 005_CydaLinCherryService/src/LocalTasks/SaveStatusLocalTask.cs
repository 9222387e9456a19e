/*
 * Saves a section's statuses under a key formatted from the bundle's SectionID and SectionType,
 * matching GetStatusLocalTask. The two tasks therefore read and write the same entry when given
 * equal bundles. The method always returns true once StoreCache.Add returns.
 */
namespace CydaLin.Cherry.Service.LocalTasks
{
    using Async;
    using Models;
    using Params;
    using System.Collections.ObjectModel;

    public class SaveStatusLocalTask : AsyncLocalTask<bool>
    {
        private StatusGetBundle param;
        private ObservableCollection<Status> statuses;

        public SaveStatusLocalTask(StatusGetBundle param, ObservableCollection<Status> statuses) : base(Constants.Path_Statuses_For_Section)
        {
            this.param = param;
            this.statuses = statuses;
        }

        protected override bool DoExecute()
        {
            // The format arguments must be in the same order as in GetStatusLocalTask, first
            // SectionID and then SectionType, or the two tasks would use different keys.
            StoreCache.Add(string.Format(StoreKey, param.SectionID, param.SectionType), statuses);
            return true;
        }

        protected override bool IsLongRunning
        {
            get
            {
                return false;
            }
        }
    }
}
