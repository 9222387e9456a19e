/*
 * Drives a paged picture view of the current section's posts. It keeps only posts that carry an
 * image URL and shows them seven to a page. LoadStatus reads the locally cached list first. Unless
 * the app was left less than 90 minutes ago and the cache holds posts, it hands over to
 * LoadNewStatus, which fetches newer posts over HTTP, merges them at the head and saves the
 * result. LoadMoreStatus appends older posts when CanScrolling reaches the end, and the
 * isLoadingStatus flag keeps these loads from overlapping. ReSet cancels pending requests, saves
 * the list and returns the paging state to page 1 of 1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Resources;
using System.Windows.Threading;
using HtmlAgilityPack;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework.Media;
using Newtonsoft.Json;
using Windows.Phone.Speech.Synthesis;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Messages;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.LocalTasks;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;

namespace CydaLin.Cherry.Phone.ViewModels
{
    /// <summary>
    /// Page state is the 1-based CurrentPageIndex and TotalPageNum; no method here advances the
    /// index, they only report whether a move is allowed and which post a tap means.
    /// </summary>
    public class SectionImageViewModel : ViewModelBase<SectionImageViewModel>
    {
        /// <summary>
        /// Request size sent with each load, as a string; 21 is three full pages of PRE_PAGE_COUNT,
        /// and LOAD_STATUS_COUNT_INT holds the same number for SaveCount.
        /// </summary>
        private const string LOAD_STATUS_COUNT = "21";
        private const int LOAD_STATUS_COUNT_INT = 21;
        /// <summary>
        /// Posts per page; StatusFilter trims lists to a multiple of this, and page counts and tap
        /// indexes are computed from it.
        /// </summary>
        public const int PRE_PAGE_COUNT = 7;

        /// <summary>
        /// True while a local read or an HTTP load is in flight; the load methods return early
        /// while it is set, and their completion and fault handlers clear it.
        /// </summary>
        private bool isLoadingStatus;
        /// <summary>
        /// Kept so ReSet can cancel a request still running.
        /// </summary>
        private AsyncHttpTask<ObservableCollection<Status>> loadMoreStatusTask;
        private AsyncHttpTask<ObservableCollection<Status>> loadNewStatusTask;
        /// <summary>
        /// Set only when a load-more batch was emptied by StatusFilter: it holds the last raw post
        /// of that batch so the next LoadMoreStatus pages past it; null means page from the last
        /// post in statuses.
        /// </summary>
        private Status oldestLoadedStatus;

        public SectionImageViewModel(INavigationService nav)
            : base(nav)
        {
            // A fresh model shows page 1 of 1 until a list arrives and UpdateTotalPageNum runs.
            this.CurrentPageIndex = 1;
            this.TotalPageNum = 1;
        }

        private ObservableCollection<Status> statuses;
        public ObservableCollection<Status> Statuses
        {
            get { return this.statuses; }
            set
            {
                // Notifies only when a different collection is assigned; items added to the same
                // collection are reported by ObservableCollection itself.
                if (this.statuses != value)
                {
                    this.statuses = value;
                    OnPropertyChanged(m => m.Statuses);
                }
            }
        }

        private string sectionTitle;
        public string SectionTitle
        {
            get { return this.sectionTitle; }
            set
            {
                this.sectionTitle = value;
                OnPropertyChanged(m => m.SectionTitle);
            }
        }

        private int currentPageIndex;
        public int CurrentPageIndex
        {
            get { return this.currentPageIndex; }
            set
            {
                this.currentPageIndex = value;
                OnPropertyChanged(m => m.CurrentPageIndex);
            }
        }

        private int totalPageNum;
        public int TotalPageNum
        {
            get { return this.totalPageNum; }
            set
            {
                this.totalPageNum = value;
                OnPropertyChanged(m => m.TotalPageNum);
            }
        }

        public bool IsFiretPage()
        {
            if(currentPageIndex == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Plain equality: with an empty list TotalPageNum becomes 0, so page 1 is then not
        /// reported as the last page.
        /// </summary>
        public bool IsLastPage()
        {
            if (currentPageIndex == totalPageNum)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the backing fields directly, so only the SectionTitle change raises
        /// PropertyChanged, and isLoadingStatus is left as it is; App.Session.CurrentSection must
        /// be set.
        /// </summary>
        public void Initialize()
        {
            statuses = null;
            currentPageIndex = 1;
            totalPageNum = 1;
            oldestLoadedStatus = null;

            SectionTitle = App.Session.CurrentSection.Title;
        }

        /// <summary>
        /// Decides whether the view may move one page and starts loading older posts as the end
        /// nears, without changing CurrentPageIndex itself. Example with 3 pages: on page 2, Next
        /// returns true and calls LoadMoreStatus because page 3 is the last; on page 3, Next calls
        /// LoadMoreStatus and returns false. Any Snapping value other than Next or Prev returns
        /// false.
        /// </summary>
        public bool CanScrolling(Snapping snap)
        {
            bool result = false;

            switch (snap)
            {
                case Snapping.Next:
                    if (currentPageIndex < totalPageNum)
                    {
                        result = true;
                        if (currentPageIndex + 1 == totalPageNum)
                        {
                            LoadMoreStatus();
                        }
                    }
                    else
                    {
                        LoadMoreStatus();
                        result = false;
                    }
                    
                    break;
                case Snapping.Prev:
                    if (currentPageIndex > 1)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Fills the list once: it returns at once if posts are already loaded or a load is
        /// running. The cached read goes first, and its result decides whether the network is
        /// asked. complate runs after the list is set, but not if the local read faults.
        /// </summary>
        public void LoadStatus(Action complate)
        {
            if (statuses != null && statuses.Count > 0)
            {
                return;
            }

            if (isLoadingStatus)
            {
                return;
            }

            isLoadingStatus = true;

            var param = new StatusGetBundle() { SectionID = App.Session.CurrentSection.SectionID, SectionType = App.Session.CurrentSection.SectionType };
            var localTask = new GetStatusLocalTask(param);
            localTask.Completed += (sender, e) =>
                {
                    // Cleared before LoadNewStatus is called below, since that method returns
                    // without loading while the flag is set.
                    isLoadingStatus = false;

                    var localStatus = e.Result;
                    StatusFilter(ref localStatus);
                    // With no stored exit time the default is exactly 90 minutes ago, so the test
                    // below fails and a network load follows. Example: a last exit 30 minutes ago
                    // with a non-empty filtered cache gives 30 < 90, and the cache is shown with
                    // no request.
                    long lastExitTime = PersistData.GetValueOrDefault<long>("LastExitTime", DateTime.Now.Ticks - 90 * TimeSpan.TicksPerMinute);

                    if (DateTime.Now.Ticks - lastExitTime < 90 * TimeSpan.TicksPerMinute && localStatus != null && localStatus.Count > 0)
                    {
                        this.Statuses = localStatus;
                        UpdateTotalPageNum();
                        if (complate != null)
                        {
                            complate();
                        }
                        return;
                    }

                    LoadNewStatus(localStatus, complate);
                };
            localTask.Faulted += (sender, e) =>
                {
                    isLoadingStatus = false;
                };
            localTask.Execute();
        }

        /// <summary>
        /// Requests posts newer than the first cached post, or from ID "0" when there is no cache.
        /// On success LoadNewStatuesCompleted merges and saves; on fault the cached list is shown
        /// as it is.
        /// </summary>
        public void LoadNewStatus(ObservableCollection<Status> localStatus, Action complate)
        {
            if (App.Session.CurrentSection == null)
            {
                return;
            }

            if (isLoadingStatus)
            {
                return;
            }

            isLoadingStatus = true;
            // A new head load starts paging over, so any cursor left by an emptied load-more batch
            // is dropped.
            oldestLoadedStatus = null;

            string lastStatusID = "0";
            if (localStatus != null && localStatus.Count > 0)
            {
                // The head of the cache is used with true here, where LoadMoreStatus passes false
                // and the list's last post.
                lastStatusID = StatusHelper.GetSinceOrMaxID(App.Session.CurrentSection.SectionType, localStatus[0], true);
            }

            // CydaLinRSS and GoogleRSS section types are matched by prefix. SinaWeiboUserDefined and
            // TecentWeiboUserDefined must match exactly and also pass the section's ID.
            if (App.Session.CurrentSection.SectionType.StartsWith(((int)SectionType.CydaLinRSS).ToString())
                || App.Session.CurrentSection.SectionType.StartsWith(((int)SectionType.GoogleRSS).ToString()))
            {
                var param = StatusHelper.GetParameterLoadNew(LOAD_STATUS_COUNT, lastStatusID, App.Session.CurrentSection.SectionID, App.Session.CurrentSection.SectionType) as GetReaderArticleBundle;
                loadNewStatusTask = new GetReaderArticleHttpTask(param);
            }
            else if (App.Session.CurrentSection.SectionType == ((int)SectionType.SinaWeiboUserDefined).ToString() 
                || App.Session.CurrentSection.SectionType == ((int)SectionType.TecentWeiboUserDefined).ToString())
            {
                var param = StatusHelper.GetParameterLoadNew(LOAD_STATUS_COUNT, lastStatusID, App.Session.CurrentSection.SectionID, App.Session.CurrentSection.SectionType, App.Session.CurrentSection.ID) as StatusGetBundle;
                loadNewStatusTask = new GetHomeTimelineHttpTask(param);
            }
            else
            {
                var param = StatusHelper.GetParameterLoadNew(LOAD_STATUS_COUNT, lastStatusID, App.Session.CurrentSection.SectionID, App.Session.CurrentSection.SectionType) as StatusGetBundle;
                loadNewStatusTask = new GetStatusHttpTask(param);
            }

            loadNewStatusTask.Completed += (sender, e) =>
            {
                LoadNewStatuesCompleted(e.Result, localStatus, complate);
            };
            // Falls back to the list passed in, shown unchanged and not saved.
            loadNewStatusTask.Faulted += (sender,e) =>
                {
                    if (App.Session.CurrentSection == null)
                    {
                        return;
                    }

                    this.Statuses = localStatus;
                    UpdateTotalPageNum();
                    if (complate != null)
                    {
                        complate();
                    }
                    
                    isLoadingStatus = false;
                };

            loadNewStatusTask.Execute();
        }

        /// <summary>
        /// Builds the final list from a fetch result. A null result keeps the cache and skips
        /// saving; otherwise the merged list is filtered, assigned and saved. complate runs before
        /// the loading flag is cleared.
        /// </summary>
        private void LoadNewStatuesCompleted(ObservableCollection<Status> newStatus, ObservableCollection<Status> localStatus, Action complate)
        {
            if (newStatus == null)
            {
                this.Statuses = localStatus;
            }
            else
            {
                if (localStatus == null)
                {
                    StatusFilter(ref newStatus);
                    this.Statuses = newStatus;
                }
                else
                {
                    // insert new status to head of local status
                    for (int i = newStatus.Count - 1; i >= 0; i--)
                    {
                        // Inserting from the end keeps the new posts in their order. Example: new
                        // [a, b] onto [c] gives [b, c], then [a, b, c].
                        localStatus.Insert(0, newStatus[i]);
                    }

                    // Filtering after the merge trims from the tail, so the oldest posts go to
                    // make the count a multiple of 7; for example, 25 picture posts become 21.
                    StatusFilter(ref localStatus);
                    this.Statuses = localStatus;
                }

                SaveStatus();
            }

            UpdateTotalPageNum();
            if (complate != null)
            {
                complate();
            }

            isLoadingStatus = false;
        }

        /// <summary>
        /// Fetches posts older than the list's tail and appends those with pictures. It needs a
        /// non-empty list and returns silently while another load runs, so a call from CanScrolling
        /// during a load is dropped.
        /// </summary>
        public void LoadMoreStatus()
        {
            if (App.Session.CurrentSection == null)
            {
                return;
            }

            if (statuses == null || statuses.Count == 0)
            {
                return;
            }

            if (isLoadingStatus)
            {
                return;
            }

            isLoadingStatus = true;

            string lastStatusID = "0";
            if (statuses != null && statuses.Count > 0)
            {
                // Paging continues from the ID of the last post in the list, or from past a batch
                // that held no whole page of pictures.
                lastStatusID = StatusHelper.GetSinceOrMaxID(App.Session.CurrentSection.SectionType, oldestLoadedStatus ?? statuses[statuses.Count - 1], false);
            }

            if (App.Session.CurrentSection.SectionType.StartsWith(((int)SectionType.CydaLinRSS).ToString())
                            || App.Session.CurrentSection.SectionType.StartsWith(((int)SectionType.GoogleRSS).ToString()))
            {
                var param = StatusHelper.GetParameterLoadMore(LOAD_STATUS_COUNT, lastStatusID, App.Session.CurrentSection.SectionID, App.Session.CurrentSection.SectionType) as GetReaderArticleBundle;
                loadMoreStatusTask = new GetReaderArticleHttpTask(param);
            }
            else if (App.Session.CurrentSection.SectionType == ((int)SectionType.SinaWeiboUserDefined).ToString()
                || App.Session.CurrentSection.SectionType == ((int)SectionType.TecentWeiboUserDefined).ToString())
            {
                var param = StatusHelper.GetParameterLoadMore(LOAD_STATUS_COUNT, lastStatusID, App.Session.CurrentSection.SectionID, App.Session.CurrentSection.SectionType, App.Session.CurrentSection.ID) as StatusGetBundle;
                loadMoreStatusTask = new GetHomeTimelineHttpTask(param);
            }
            else
            {
                var param = StatusHelper.GetParameterLoadMore(LOAD_STATUS_COUNT, lastStatusID, App.Session.CurrentSection.SectionID, App.Session.CurrentSection.SectionType) as StatusGetBundle;
                loadMoreStatusTask = new GetStatusHttpTask(param);
            }

            loadMoreStatusTask.Completed += (sender, e) =>
            {
                if (e.Result != null)
                {
                    // The list was cleared, for example by ReSet, while the request ran, so the
                    // batch is discarded.
                    if (this.statuses == null)
                    {
                        return;
                    }

                    var localStatus = e.Result;
                    // Taken before filtering, because the filter may remove it.
                    Status lastOfBatch = localStatus.Count > 0 ? localStatus[localStatus.Count - 1] : null;
                    StatusFilter(ref localStatus);
                    // A batch that the filter empties moves the cursor past it; otherwise paging
                    // goes on from the last post kept, so trimmed posts come again.
                    oldestLoadedStatus = localStatus.Count == 0 ? lastOfBatch : null;
                    for (int i = 0; i < localStatus.Count; i++)
                    {
                        this.statuses.Add(e.Result[i]);
                    }
                }

                // The page count is refreshed and the message sent even when the result is null.
                UpdateTotalPageNum();

                // Tells listeners the load-more has finished; true is sent in every case that
                // reaches this line.
                Messenger.Default.Send(true, "MsgSectionImagePageLoadedMore");

                isLoadingStatus = false;
            };
            loadMoreStatusTask.Faulted += (sender,e) =>
                {
                    isLoadingStatus = false;
                };
            loadMoreStatusTask.Execute();
        }

        #region TotalPages

        /// <summary>
        /// Ceiling of Count / 7: 21 posts give 3 pages, 22 give 4, and an empty list gives 0. A
        /// null list leaves TotalPageNum unchanged.
        /// </summary>
        private void UpdateTotalPageNum()
        {
            if (this.Statuses != null)
            {
                if (this.statuses.Count % PRE_PAGE_COUNT == 0)
                {
                    this.TotalPageNum = this.statuses.Count / PRE_PAGE_COUNT;
                }
                else
                {
                    this.TotalPageNum = this.statuses.Count / PRE_PAGE_COUNT + 1;
                }
            }
        }

        #endregion

        #region SaveStatus
        /// <summary>
        /// Writes the first SaveCount posts, the newest, to the local store for the current
        /// section; this is the cache LoadStatus reads. No completion or fault handler is attached
        /// to the task.
        /// </summary>
        private void SaveStatus()
        {
            if (this.Statuses == null)
            {
                return;
            }

            var localParam = new StatusGetBundle { SectionID = App.Session.CurrentSection.SectionID, SectionType = App.Session.CurrentSection.SectionType };
            
            var tempStatues = new ObservableCollection<Status>();
            int saveLen = this.Statuses.Count > SaveCount ? SaveCount : this.Statuses.Count;
            for (int i = 0; i < saveLen; i++)
            {
                tempStatues.Add(this.Statuses[i]);
            }

            var localTask = new SaveStatusLocalTask(localParam, tempStatues);

            localTask.Execute();
        }

        private int SaveCount
        {
            get 
            {
                // Cap for the saved cache: 21 posts when the download setting's Count is 20,
                // otherwise 42.
                if (App.Settings.Download.Count == 20)
                {
                    return LOAD_STATUS_COUNT_INT;
                }
                return LOAD_STATUS_COUNT_INT * 2;
            }
        }
        #endregion

        #region Reset
        /// <summary>
        /// Cancels any request not yet completed and drops both task references, then saves the
        /// current list before clearing the fields directly, which raises no PropertyChanged.
        /// Clearing isLoadingStatus lets the next LoadStatus start at once.
        /// </summary>
        public void ReSet()
        {
            if (loadNewStatusTask != null)
            {
                if (!loadNewStatusTask.IsCompleted)
                {
                    loadNewStatusTask.Cancel();
                }

                loadNewStatusTask = null;
            }

            if (loadMoreStatusTask != null)
            {
                if (!loadMoreStatusTask.IsCompleted)
                {
                    loadMoreStatusTask.Cancel();
                }
                loadMoreStatusTask = null;
            }

            SaveStatus();

            this.sectionTitle = null;
            
            this.statuses = null;

            this.isLoadingStatus = false;
            this.oldestLoadedStatus = null;

            this.currentPageIndex = 1;
            this.totalPageNum = 1;
        }
        #endregion
        
        /// <summary>
        /// Changes the given collection in place: it removes posts with no Image or no Image.Url,
        /// then removes from the end until the count is a multiple of 7. Example: 23 picture posts
        /// give pageIndex 3 and keep 21; 5 give pageIndex 0 and leave the list empty. A null list
        /// is left as it is.
        /// </summary>
        private void StatusFilter(ref ObservableCollection<Status> statuses)
        {
            if (statuses == null)
            {
                return;
            }

            List<Status> tobeRemoved = new List<Status>();
            foreach (var st in statuses)
            {
                if (st.Image == null || st.Image.Url == null)
                {
                    tobeRemoved.Add(st);
                }
            }

            foreach (var st in tobeRemoved)
            {
                statuses.Remove(st);
            }

            int pageIndex = statuses.Count / PRE_PAGE_COUNT;
            for (int i = statuses.Count - 1; i >= pageIndex * PRE_PAGE_COUNT; i--)
            {
                statuses.RemoveAt(i);
            }
        }

        private DelegateCommand<string> readImageCommand;
        public DelegateCommand<string> ReadImageCommand
        {
            get
            {
                // Created on first read and reused afterwards.
                return readImageCommand ?? (readImageCommand = new DelegateCommand<string>(p =>
                {
                    // The parameter is the slot on the current page. Example: page 2 and "3" give
                    // 7 + 3 = 10. An index past the list's end does nothing; otherwise the post is
                    // stored in the session and the picture page is opened.
                    int curIndex = (currentPageIndex - 1) * PRE_PAGE_COUNT + System.Convert.ToInt16(p);
                    if (statuses.Count > curIndex)
                    {
                        App.Session.CurrentStatus = statuses[curIndex];
                        this.NavigationService.Navigate(new Uri("/ViewPicturePage.xaml", UriKind.Relative));
                    }
                })
                );
            }
        }
    }
}
