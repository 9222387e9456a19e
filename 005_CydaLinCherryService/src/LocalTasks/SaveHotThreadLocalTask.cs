/*
 * Saves a HotThreadStatus under the hot-thread key, which GetHotThreadLocalTask reads back, and
 * then returns true.
 */
namespace CydaLin.Cherry.Service.LocalTasks
{
    using Async;
    using Models;

    public class SaveHotThreadLocalTask : AsyncLocalTask<bool>
    {
        private HotThreadStatus Status;

        public SaveHotThreadLocalTask(HotThreadStatus status):base(Constants.Path_Hot_Thread)
        {
            Status = status;
        }
        protected override bool DoExecute()
        {
            StoreCache.Add(StoreKey, Status);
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
