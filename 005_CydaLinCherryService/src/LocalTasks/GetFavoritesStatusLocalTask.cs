/*
 * Returns the favourite statuses cached under the favourites store key. It never returns null:
 * when nothing is cached, it returns a new empty collection. This is the same key that
 * FavoriteStatusLocalTask writes to.
 */
namespace CydaLin.Cherry.Service.LocalTasks
{
    using CydaLin.Cherry.Service.Async;
    using Models;
    using System.Collections.ObjectModel;

    /// <summary>
    /// 获得关注的分享
    /// </summary>
    public class GetFavoritesStatusLocalTask : AsyncLocalTask<ObservableCollection<Status>>
    {
        public GetFavoritesStatusLocalTask() : base(Constants.Path_User_Favorite)
        {
        }

        protected override ObservableCollection<Status> DoExecute()
        {
            var reuslt = StoreCache.Get<ObservableCollection<Status>>(StoreKey);


            if (reuslt == null)
            {
                reuslt = new ObservableCollection<Status>();
            }
            return reuslt;
        }
    }
}
