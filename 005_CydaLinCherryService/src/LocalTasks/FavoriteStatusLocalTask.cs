/*
 * Toggles statuses in the cached favourites list and saves the list back under the favourites
 * store key. Each given status is removed if an entry with the same ID is cached, and added
 * otherwise. The list is then sorted newest first by StatusComparer and written with
 * StoreCache.Add. The bool returned tells whether the last processed status was added.
 */
namespace CydaLin.Cherry.Service.LocalTasks
{
    using Async;
    using Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections.ObjectModel;

    /// <summary>
    /// 保存已关注的分享
    /// </summary>
    public class FavoriteStatusLocalTask : AsyncLocalTask<bool>
    {
        private List<Status> status;

        public FavoriteStatusLocalTask(List<Status> status) : base(Constants.Path_User_Favorite)
        {
            this.status = status;
        }

        protected override bool IsLongRunning
        {
            get { return false; }
        }

        protected override bool DoExecute()
        {
            var reuslt = false;

            // A missing cache entry starts an empty list, so the first call adds every given
            // status.
            var cached = StoreCache.Get<ObservableCollection<Status>>(StoreKey);

            if (cached == null)
            {
                cached = new ObservableCollection<Status>();
            }

            // The result is overwritten on each pass. With two statuses, where the first is new
            // and the second already cached, the first is added and the second removed, and the
            // method returns false.
            for (int i = 0; i < status.Count; i++)
            {
                var existed = cached.FirstOrDefault(f => f.ID == status[i].ID);

                if (existed != null)
                {
                    cached.Remove(existed);
                    reuslt = false;
                }
                else
                {
                    cached.Add(status[i]);
                    reuslt = true;
                }
            }

            // An empty list skips sorting but is still saved, so removing the last favourite
            // stores an empty collection.
            if (cached.Count > 0)
            {
                List<Status> list = cached.ToList();

                list.Sort(new StatusComparer());

                cached = new ObservableCollection<Status>(list);
            }

            StoreCache.Add(StoreKey, cached);

            return reuslt;
        }
    }

    /// <summary>
    /// Orders statuses by Time, newest first. Time is converted with Convert.ToInt64, so it must
    /// hold an integer value. For example, Time 200 sorts before Time 100 because Compare returns
    /// -1 for x=200 and y=100.
    /// </summary>
    public class StatusComparer : IComparer<Status>
    {
        public int Compare(Status x, Status y)
        {
            long xL = Convert.ToInt64(x.Time);
            long yL = Convert.ToInt64(y.Time);
            if (xL < yL)
            {
                return 1;
            }
            else if (xL == yL)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }
}
