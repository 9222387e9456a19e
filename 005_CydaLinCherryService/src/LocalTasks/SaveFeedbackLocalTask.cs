/*
 * Saves the given feedback collection under the feedback key, which GetFeedbackLocalTask reads
 * back. The method reports true once StoreCache.Add returns.
 */
namespace CydaLin.Cherry.Service.LocalTasks
{
    using Async;
    using Models;
    using System.Collections.ObjectModel;
    public class SaveFeedbackLocalTask : AsyncLocalTask<bool>
    {
        private ObservableCollection<FeedbackItem> Feedbacks;

        public SaveFeedbackLocalTask(ObservableCollection<FeedbackItem> feedbacks):base(Constants.Path_FeedBack)
        {
            Feedbacks = feedbacks;
        }
        protected override bool DoExecute()
        {
            StoreCache.Add(StoreKey, Feedbacks);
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
