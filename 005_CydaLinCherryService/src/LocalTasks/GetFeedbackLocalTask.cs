/*
 * Returns the feedback items cached under the feedback store key, which SaveFeedbackLocalTask
 * writes to. No empty default is supplied, so the result is whatever StoreCache.Get gives.
 */
namespace CydaLin.Cherry.Service.LocalTasks
{
    using Async;
    using Models;
    using System.Collections.ObjectModel;

    public class GetFeedbackLocalTask : AsyncLocalTask<ObservableCollection<FeedbackItem>>
    {
        public GetFeedbackLocalTask() : base(Constants.Path_FeedBack)
        {
        }

        protected override ObservableCollection<FeedbackItem> DoExecute()
        {
            return StoreCache.Get<ObservableCollection<FeedbackItem>>(StoreKey);
        }
    }
}
