/*
 * Stores the given cover statuses under the cover-status key and always reports true. The
 * collection is passed to StoreCache.Add as given.
 */
namespace CydaLin.Cherry.Service.LocalTasks
{
    using Async;
    using Models;
    using System.Collections.ObjectModel;

    public class SaveCoverPageLocalTask : AsyncLocalTask<bool>
    {
        private ObservableCollection<CoverStatus> Statuses;

        public SaveCoverPageLocalTask(ObservableCollection<CoverStatus> statuses):base(Constants.Path_CoverStatus)
        {
            Statuses = statuses;
        }
        protected override bool DoExecute()
        {
            StoreCache.Add(StoreKey, Statuses);
            return true;
        }

        /// <summary>
        /// Marks this task as not long-running for the base class.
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
