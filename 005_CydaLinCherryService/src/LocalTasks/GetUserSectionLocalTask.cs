/*
 * Returns the user's section list cached under the user-section key. No default collection is
 * created, so the result may be null when nothing is cached.
 */
namespace CydaLin.Cherry.Service.LocalTasks
{
    using Async;
    using Models;
    using System.Collections.ObjectModel;

    public class GetUserSectionLocalTask : AsyncLocalTask<ObservableCollection<Section>>
    {
        /// <summary>
        /// 48-获得用户自定义板块列表
        /// </summary>
        public GetUserSectionLocalTask() : base(Constants.Path_User_Section)
        {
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

        protected override ObservableCollection<Section> DoExecute()
        {
            return StoreCache.Get<ObservableCollection<Section>>(StoreKey);
        }
    }
}
