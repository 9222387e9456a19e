/*
 * Returns the HotThreadStatus cached under the hot-thread key, the same key that
 * SaveHotThreadLocalTask writes to. No default is supplied here.
 */
namespace CydaLin.Cherry.Service.LocalTasks
{
    using CydaLin.Cherry.Service.Async;
    using Models;

    public class GetHotThreadLocalTask : AsyncLocalTask<HotThreadStatus>
    {
        public GetHotThreadLocalTask() : base(Constants.Path_Hot_Thread)
        {
        }


        protected override HotThreadStatus DoExecute()
        {
            return StoreCache.Get<HotThreadStatus>(StoreKey);
        }
    }
}
