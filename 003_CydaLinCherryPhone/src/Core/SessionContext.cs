/*
 * Keeps one reader session's state: the current section, status and section statuses, the user's
 * sections, and the favourites list, which it saves to and reads from the file cache. Favourites
 * load through a local task. Each toggle on the current status goes into pending add and delete
 * lists, which SyncFavorites writes locally and, when signed in, uploads. At sign-in,
 * LoginSyncFavorites uploads the whole local list and then pages server favourites through
 * GetFavorites into a buffer that replaces the list at the end. IsSyncingFavotites blocks
 * overlapping sign-in syncs and drives the global busy indicator.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Caching;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.LocalTasks;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;

namespace CydaLin.Cherry.Phone.Core
{
    [DataContract]
    public class SessionContext : ContextBase<SessionContext>
    {
        #region private fields
        private ObservableCollection<Status> favoriteStatuses = new ObservableCollection<Status>();
        /// <summary>
        /// Pending favourites on the current status, added since the last SyncFavorites;
        /// FavoriteStatusChanged fills it and SyncFavorites empties it.
        /// </summary>
        private ObservableCollection<Status> favoriteAddStatus = new ObservableCollection<Status>();
        /// <summary>
        /// Pending removals since the last SyncFavorites; an add and a removal of the same status
        /// cancel out instead of both being kept.
        /// </summary>
        private ObservableCollection<Status> favoriteDelStatus = new ObservableCollection<Status>();
        private ObservableCollection<Status> tempFavoriteStatus;
        private ObservableCollection<Section> userSections;
        private bool isSyncingFavotites;

        #endregion

        // 收藏文章
        [DataMember(Name = "favoriteStatuses")]
        public ObservableCollection<Status> FavoriteStatuses
        {
            get { return favoriteStatuses; }
            // Replacing the collection raises a change notification; adding to or removing from it
            // does not go through this setter.
            set
            {
                favoriteStatuses = value;
                OnPropertyChanged(m => m.FavoriteStatuses);
            }
        }

        [DataMember(Name = "current_section")]
        public Section CurrentSection { get; set; }

        [DataMember(Name = "current_status")]
        public Status CurrentStatus { get; set; }

        [DataMember(Name = "current_section_statuses")]
        public ObservableCollection<Status> CurrentSectionStatuses { get; set; }

        [DataMember(Name = "usersections")]
        public ObservableCollection<Section> UserSections
        {
            get { return userSections; }
            // Only a different collection reference raises the notification; assigning the same
            // instance does nothing.
            set
            {
                if (userSections != value)
                {
                    userSections = value;
                    OnPropertyChanged(m => m.UserSections);
                }
            }
        }

        /// <summary>
        /// These four properties carry no DataMember, so a data-contract serializer leaves them out
        /// of the saved session.
        /// </summary>
        public bool IsShowAds { get; set; }

        public Section ReaderSection { get; set; }

        public ObservableCollection<Folder> AllFolders { get; set; }
        public string AllFoldersReader { get; set; }

        #region Singlton

        private static readonly string session_cache_key = "cherry_session_context";

        #endregion

        #region implement


        public void PersistSession()
        {
            // Copies the helper's live sections in first so that the object written to the file
            // cache carries the sections in use.
            App.Session.UserSections = UserSectionHelper.Instance.UserSections;
            ICache cache = Cache.GetCache(CachePolicy.File);
            cache.Add(Constants.Path_User_Session, this);
        }

        public void LoadSession()
        {
            ICache cache = Cache.GetCache(CachePolicy.File);
            // Expects a session stored earlier by PersistSession; only sections, current section,
            // current status and its section's statuses are copied back, not favourites.
            SessionContext sessionContext = cache.Get<SessionContext>(Constants.Path_User_Session);
            UserSectionHelper.Instance.UserSections = sessionContext.UserSections;
            App.Session.CurrentSection = sessionContext.CurrentSection;
            App.Session.CurrentStatus = sessionContext.CurrentStatus;
            App.Session.CurrentSectionStatuses = sessionContext.CurrentSectionStatuses;
        }

        public void RestoreSession()
        {
            // Unlike LoadSession, this reads nothing from the cache and only pushes the in-memory
            // sections back into the helper.
            UserSectionHelper.Instance.UserSections = App.Session.UserSections;
        }

        /// <summary>
        /// 初始化收藏列表
        /// </summary>
        public void InitFavorite()
        {
            var localTask = new GetFavoritesStatusLocalTask();
            // The handler is attached before Execute so the local task's result is not missed; it
            // runs once the local task reports completion.
            localTask.Completed += (sender, e) =>
            {
                if (e.Result == null)
                {
                    FavoriteStatuses = new ObservableCollection<Status>();
                    return;
                }
                for (int i = 0; i < e.Result.Count; i++)
                {
                    // Every favourite read from local storage is marked with the string flag "1",
                    // which IsFavorited checks later.
                    e.Result[i].IsFav = "1";
                }
                FavoriteStatuses = e.Result;
            };
            localTask.Execute();
        }

        /// <summary>
        /// 收藏文章
        /// </summary>
        /// <param name="status"></param>
        public void FavoriteStatus(List<Status> status)
        {
            // No completion handler is attached, so callers go on without waiting for the local
            // write.
            var localTask = new FavoriteStatusLocalTask(status);
            localTask.Execute();
        }

        public bool IsSyncingFavotites
        {
            get { return isSyncingFavotites; }
            // The setter is private so only the sign-in sync path changes it; each assignment
            // starts or stops the shared indicator, even when the value is unchanged.
            private set
            {
                isSyncingFavotites = value;
                if (isSyncingFavotites)
                {
                    GlobalIndicator.Instance.StartBusy("", true);
                }
                else
                {
                    GlobalIndicator.Instance.StopBusy();
                }
            }
        }

        public void LoginSyncFavorites(System.Action complate = null)
        {
            // When signed out, the callback still runs but the busy flag is never set, so there is
            // nothing to release.
            if (!App.Settings.IsLoggedOn)
            {
                if (complate != null)
                    complate();
                return;
            }
            if (IsSyncingFavotites)
            {
                return;
            }
            IsSyncingFavotites = true;
            // The count check matters: UpLoadAddFavorites returns without calling its callback on
            // an empty list, so GetFavorites would never run and the busy flag would stay set.
            if (FavoriteStatuses != null && FavoriteStatuses.Count > 0)
            {                
                UpLoadAddFavorites(FavoriteStatuses, () =>
                {
                    GetFavorites(complate);
                });
            }
            else
            {
                GetFavorites(complate);
            }
        }

        /// <summary>
        /// 同步收藏
        /// </summary>
        public void SyncFavorites()
        {            
            // Nothing to do when both pending lists are empty or null; a toggle followed by its
            // reverse leaves both empty.
            if ((favoriteAddStatus == null || favoriteAddStatus.Count == 0 )
                && (favoriteDelStatus == null || favoriteDelStatus.Count == 0))
                return;
            ObservableCollection<Status> tempStatus = new ObservableCollection<Status>();
            foreach (var item in favoriteAddStatus)
            {
                item.IsFav = "1";
                tempStatus.Add(item);
            }
            // Removed items keep the "0" flag FavoriteStatusChanged gave them, so the local task
            // gets one list holding both additions and removals.
            foreach (var item in favoriteDelStatus)
            {
                tempStatus.Add(item);
            }
            if (favoriteAddStatus.Count > 0)
            {
                // The list is re-sorted with StatusComparer only when there were additions.
                List<Status> allStatus = FavoriteStatuses.ToList();
                allStatus.Sort(new StatusComparer());
                FavoriteStatuses = new ObservableCollection<Status>(allStatus);
            }
            FavoriteStatus(tempStatus.ToList());

            // Signed out, the pending lists are still cleared, so those changes are only kept
            // locally and are not uploaded later.
            if (App.Settings.IsLoggedOn)
            {
                UpLoadAddFavorites(favoriteAddStatus, null);
                UpLoadDelFavorites(favoriteDelStatus);
                // Clearing right after the upload calls leaves the uploads intact, because each
                // upload method copies the IDs into its request bundle before it returns.
                favoriteAddStatus.Clear();
                favoriteDelStatus.Clear();
            }
            else
            {
                favoriteAddStatus.Clear();
                favoriteDelStatus.Clear();
            }
        }

        /// <summary>
        /// 上传收藏文章
        /// </summary>
        /// <param name="uploadStatus"></param>
        private void UpLoadAddFavorites(ObservableCollection<Status> uploadStatus, System.Action complate= null)
        {            
            if (uploadStatus == null || uploadStatus.Count == 0)
                return;
            List<StatusIdentify> statusIdentify = new List<StatusIdentify>();
            // The sign-in check runs inside the loop; signed out, it calls the callback and sends
            // nothing.
            for (int i = 0; i < uploadStatus.Count; i++)
            {
                if(!App.Settings.IsLoggedOn)
                {
                    if (complate != null)
                        complate();
                    return;
                }
                // One section is chosen for all items: the current section when the item's link is
                // not an article type and a current section exists, otherwise the account's own
                // section.
                if (!CommonUtils.IsArticleType(uploadStatus[i].LinkContent)
                    && App.Session.CurrentSection != null)
                {
                    statusIdentify.Add(new StatusIdentify()
                    {
                        SectionID = App.Session.CurrentSection.SectionID,
                        SectionType = App.Session.CurrentSection.SectionType,
                        StatusID = uploadStatus[i].ID,
                        Time = uploadStatus[i].Time
                    });
                }
                else
                {
                    statusIdentify.Add(new StatusIdentify()
                    {
                        SectionID = App.Settings.Account.SectionID,
                        SectionType = App.Settings.Account.SectionType,
                        StatusID = uploadStatus[i].ID,
                        Time = uploadStatus[i].Time
                    });
                }
            }
            // The identifiers are serialized to JSON and then Base64-encoded into the request
            // bundle.
            string IDList = JsonHelper.Serialize(statusIdentify);
            var bundle = new SyncFavoriteBundle
            {
                IDList = TextUtils.ToBase64String(IDList),
                CydaLinAccount = App.Settings.Account.ID
            };
            var httpTask = new SyncFavoriteHttpTask(bundle);
            httpTask.Completed += (sender, e) =>
            {
                // The callback runs on completion or fault, so the fetch chained after it in
                // LoginSyncFavorites always starts.
                if (complate != null)
                    complate();
            };
            httpTask.Faulted += (sender, e) =>
            {
                if (complate != null)
                    complate();
            };
            httpTask.Execute();
        }

        /// <summary>
        /// 上传取消收藏
        /// </summary>
        /// <param name="uploadStatus"></param>
        private void UpLoadDelFavorites(ObservableCollection<Status> uploadStatus)
        {
            // Unlike additions, removals are always tagged with the account's own section.
            if (uploadStatus == null || uploadStatus.Count == 0)
                return;
            List<StatusIdentify> statusIdentify = new List<StatusIdentify>();
            for (int i = 0; i < uploadStatus.Count; i++)
            {
                statusIdentify.Add(new StatusIdentify()
                {
                    SectionID = App.Settings.Account.SectionID,
                    SectionType = App.Settings.Account.SectionType,
                    StatusID = uploadStatus[i].ID,
                    Time = uploadStatus[i].Time
                });
            }
            string IDList = JsonHelper.Serialize(statusIdentify);
            var bundle = new SyncFavoriteBundle
            {
                IDList = TextUtils.ToBase64String(IDList),
                CydaLinAccount = App.Settings.Account.ID
            };
            var httpTask = new SyncDestroyfavHttpTask(bundle);
            // The result is ignored and no Faulted handler is attached, so a failed removal upload
            // goes unreported.
            httpTask.Completed += (sender, e) =>
            {
            };
            httpTask.Execute();
        }

        /// <summary>
        ///  登陆账號获取收藏文章
        /// </summary>
        public void GetFavorites(System.Action complate = null)
        {
            // The page buffer survives across the recursive calls below and is reset to null when
            // the fetch ends, so each sign-in fetch starts from an empty buffer.
            if (tempFavoriteStatus == null)
            {
                tempFavoriteStatus = new ObservableCollection<Status>();
            }
            // Losing sign-in between pages ends the fetch: the buffer is dropped and the busy flag
            // cleared without touching the local favourites.
            if (!App.Settings.IsLoggedOn)
            {
                if (complate != null)
                    complate();
                tempFavoriteStatus = null;
                IsSyncingFavotites = false;
                return;
            }
            // Pages hold 30 items. Example: after a first page of 30, the next request sets MaxID
            // to the Time of the 30th buffered item.
            var bundle = new GetFavoritesBundle
            {
                CydaLinAccount = App.Settings.Account.ID,
                Count = 30,
                SectionID = App.Settings.Account.SectionID,
                SectionType = App.Settings.Account.SectionType,
                IsShowContent = 1,
            };
            if (tempFavoriteStatus.Count > 0)
            {
                bundle.MaxID = tempFavoriteStatus[tempFavoriteStatus.Count - 1].Time;                
            }
            var httpTask = new GetFavoritesHttpTask(bundle);
            httpTask.Completed += (sender, e) =>
            {
                // A null or empty page is the only normal end of paging.
                if (e.Result != null && e.Result.Count > 0)
                {
                    for (int i = 0; i < e.Result.Count; i++)
                    {
                        tempFavoriteStatus.Add(e.Result[i]);
                    }
                    if (e.Result.Count > 0)
                    {
                        // Requests another page after every non-empty page; the loop ends only on
                        // an empty or null page, which finishes through GetFavoritesComplate, or
                        // a fault.
                        GetFavorites(complate);
                    }
                    else
                    {
                        GetFavoritesComplate();
                        if (complate != null)
                            complate();
                    }
                }
                else
                {
                    GetFavoritesComplate();
                    if (complate != null)
                        complate();
                }
            };
            // A failed page keeps the local favourites and drops the buffer, so the busy flag
            // and indicator are always released.
            httpTask.Faulted += (sender, e) =>
            {
                tempFavoriteStatus = null;
                IsSyncingFavotites = false;
                if (complate != null)
                    complate();
            };
            httpTask.Execute();
        }

        private void GetFavoritesComplate()
        {
            // allStatus is the old local favourites followed by every fetched item marked "1", and
            // this combined list goes to the local task.
            ObservableCollection<Status> allStatus = new ObservableCollection<Status>();
            for (int i = 0; i < FavoriteStatuses.Count; i++)
            {
                allStatus.Add(FavoriteStatuses[i]);
            }
            for (int i = 0; i < tempFavoriteStatus.Count; i++)
            {
                tempFavoriteStatus[i].IsFav = "1";
                allStatus.Add(tempFavoriteStatus[i]);
            }
            // The in-memory list becomes just the fetched buffer, not the combined list written
            // locally.
            FavoriteStatuses = tempFavoriteStatus;
            FavoriteStatus(allStatus.ToList());
            // The buffer is reset so the next sign-in fetch starts empty, and the busy indicator
            // is stopped.
            tempFavoriteStatus = null;
            IsSyncingFavotites = false;
        }

        /// <summary>
        /// 设置当前文章收藏状况
        /// </summary>
        /// <param name="isFav"></param>
        public void FavoriteStatusChanged(bool isFav)
        {
            // All toggles act on CurrentStatus; with none set, the call is ignored.
            if (CurrentStatus == null)
                return;
            if (favoriteAddStatus == null)
                favoriteAddStatus = new ObservableCollection<Status>();
            if (favoriteDelStatus == null)
                favoriteDelStatus = new ObservableCollection<Status>();
            if (favoriteStatuses == null)
                favoriteStatuses = new ObservableCollection<Status>();
            if (isFav)
            {
                // A favourite that was removed since the last sync is taken off the removal list
                // instead of being queued as a new addition.
                if (favoriteDelStatus.Contains(CurrentStatus))
                {
                    favoriteDelStatus.Remove(CurrentStatus);
                }
                else
                {
                    favoriteAddStatus.Add(CurrentStatus);
                }
                // New favourites go to the front of the visible list, and the item's flag is set
                // to "1".
                FavoriteStatuses.Insert(0, CurrentStatus);
                CurrentStatus.IsFav = "1";
            }
            else
            {
                // Likewise, removing an addition not yet synced cancels it instead of queuing a
                // removal.
                if (favoriteAddStatus.Contains(CurrentStatus))
                {
                    favoriteAddStatus.Remove(CurrentStatus);
                }
                else
                {
                    favoriteDelStatus.Add(CurrentStatus);
                }
                FavoriteStatuses.Remove(CurrentStatus);
                CurrentStatus.IsFav = "0";
            }
        }

        public void ClearFavorite()
        {
            // The current items are handed to the local task before the in-memory list is emptied,
            // still carrying their existing flags.
            FavoriteStatus(FavoriteStatuses.ToList());
            FavoriteStatuses.Clear();
        }

        public bool IsFavorited(Status status)
        {
            bool isFavorited = false;
            // Matches by ID and the "1" flag, checking every item without stopping early; an empty
            // list gives false.
            foreach (var item in FavoriteStatuses)
            {
                if (item.ID.Equals(status.ID) && item.IsFav != null && item.IsFav.Equals("1"))
                {
                    isFavorited = true;
                }
            }
            return isFavorited;
        }

        #endregion
    }
}
