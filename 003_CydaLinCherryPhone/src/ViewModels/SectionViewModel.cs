/*
 * Drives a phone page's status list for the section held in App.Session.CurrentSection. Initialize
 * first reads the locally saved list and goes to the network through LoadNewStatues only when that
 * list is empty or the last exit was not recent. The two commands later fetch newer items for the
 * head or older items for the tail. Every load checks and sets the one isLoadingStatus flag, and
 * its completion handler merges results into OriginalStatuses and rebuilds or extends
 * StatusesShow. DeactivateReset and Reset save the list, cancel pending tasks and clear the state.
 */
using System;
using System.Collections.ObjectModel;

using System.Linq;
using System.Collections.Generic;

using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;


using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Framework.Messages;

using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.LocalTasks;

using CydaLin.Cherry.Phone.Common;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone.Resources;

using CydaLin.Cherry.Controls;

namespace CydaLin.Cherry.Phone.ViewModels
{
    public class SectionViewModel : ViewModelBase<SectionViewModel>
    {
        /// <summary>
        /// Shared by the local, new and more loads, so only one of them runs at a time. Each entry
        /// point returns early while it is set, and each completed or faulted handler clears it.
        /// </summary>
        private bool isLoadingStatus = false;

        /// <summary>
        /// Kept in fields so DeactivateReset and Reset can cancel whichever request is still
        /// pending.
        /// </summary>
        private AsyncHttpTask<ObservableCollection<Status>> loadNewStatusTask;
        private AsyncHttpTask<ObservableCollection<Status>> loadMoreStatusTask;

        private GetStatusLocalTask loadLocalStatusTask;

        public SectionViewModel()
            : base(null)
        {
        }

        /// <summary>
        /// 原始数据
        /// </summary>
        public ObservableCollection<Status> OriginalStatuses { get; private set; }

        private string pageTitle;
        public string PageTitle
        {
            get { return pageTitle; }
            set
            {
                if (pageTitle != value)
                {
                    pageTitle = value;
                    OnPropertyChanged(m => m.PageTitle);
                }
            }
        }


        private ObservableCollection<Status> statusesShow;
        public ObservableCollection<Status> StatusesShow
        {
            get { return statusesShow; }
            set
            {
                statusesShow = value;
                OnPropertyChanged(m => m.StatusesShow);
            }
        }

        /// <summary>
        /// Builds the collection the page shows, which is a fresh collection and not the source
        /// list. For three statuses the result has four items: a placeholder Status with IsFirst
        /// set, then the three in order. Null or empty input gives an empty collection with no
        /// placeholder.
        /// </summary>
        public ObservableCollection<Status> StatusAdapter(ObservableCollection<Status> originalStatus)
        {
            var result = new ObservableCollection<Status>();

            if (originalStatus == null || originalStatus.Count == 0)
            {
                return result;
            }

            // The placeholder is why StatusesShow is always one item longer than OriginalStatuses
            // when it is not empty.
            result.Add(new Status() { IsFirst = true });

            for (int i = 0; i < originalStatus.Count; i++)
            {
                result.Add(originalStatus[i]);
            }

            return result;
        }

        /// <summary>
        /// Asks each status to refresh its own shown time before the list is rebuilt or extended. A
        /// null list is ignored.
        /// </summary>
        public void UpdateShowTime(ObservableCollection<Status> statuses)
        {
            if (statuses == null)
            {
                return;
            }

            foreach (Status status in statuses)
            {
                status.UpdateShowTime();
            }
        }

        /// <summary>
        /// Broadcasts a sample status under the "InitializeLBTemplate" token to any registered
        /// listener. Every load path calls it only when the list was empty before, or when a list
        /// is already present.
        /// </summary>
        private void InitializeLBTemplate(Status status)
        {
            Messenger.Default.Send<Status>(status, "InitializeLBTemplate");
        }

        /// <summary>
        /// Removes the boundary overlap between a fetched page of newer items and the current list,
        /// in place. With a current list [A, B] and a result [X, Y, A], the result becomes [X, Y].
        /// </summary>
        private void FilterForGoogleRss(ObservableCollection<Status> result)
        {
            if (result == null)
            {
                return;
            }

            if (OriginalStatuses == null || OriginalStatuses.Count == 0)
            {
                return;
            }

            // Only the last fetched item is checked against the current head, so one duplicate at
            // most is dropped. A non-empty result is assumed, which the caller guarantees.
            if (result[result.Count - 1].ID == OriginalStatuses[0].ID)
            {
                result.RemoveAt(result.Count - 1);
            }
        }

        /// <summary>
        /// Entry point for the page. It must run after App.Session.CurrentSection is set, because
        /// the title and the load bundle are read from it.
        /// </summary>
        public void Initialize()
        {
            PageTitle = App.Session.CurrentSection.Title;

            // When a list is already present, nothing is loaded again. Only the template message
            // is resent for the existing head.
            if (OriginalStatuses != null && OriginalStatuses.Count > 0)
            {
                InitializeLBTemplate(OriginalStatuses[0]);
                return;
            }

            if (isLoadingStatus)
            {
                return;
            }

            isLoadingStatus = true;

            StatusGetBundle bundle = new StatusGetBundle()
            {
                SectionID = App.Session.CurrentSection.SectionID,
                SectionType = App.Session.CurrentSection.SectionType
            };

            // The local load runs first, and its completion handler decides whether a network load
            // follows.
            loadLocalStatusTask = new GetStatusLocalTask(bundle);

            loadLocalStatusTask.Completed += new EventHandler<CompleteEventArgs<ObservableCollection<Status>>>(loadLocalStatusTask_Completed);
            // On failure the flag is cleared and no network load is started.
            loadLocalStatusTask.Faulted += (sender, e) =>
            {
                isLoadingStatus = false;
            };
            loadLocalStatusTask.Execute();
        }

        void loadLocalStatusTask_Completed(object sender, CompleteEventArgs<ObservableCollection<Status>> e)
        {
            if (App.Session.CurrentSection == null)
            {
                return;
            }

            // A non-empty cached list becomes the current list, and the page shows it at once.
            ObservableCollection<Status> result = e.Result;

            if (result != null && result.Count > 0)
            {
                InitializeLBTemplate(result[0]);

                OriginalStatuses = result;

                StatusesShow = StatusAdapter(OriginalStatuses);
            }

            // The flag is cleared before LoadNewStatues is called, because that method returns
            // early while the flag is set.
            isLoadingStatus = false;

            // DateTime ticks are 100 ns units, so 54,000,000,000 ticks is 5,400 seconds. When no
            // exit time is stored, the default is already that far in the past, so the check below
            // fails and a network load runs.
            long tick = PersistData.GetValueOrDefault<long>("LastExitTime", DateTime.Now.Ticks - 54000000000);

            // The network load is skipped only when the last exit is under 5,400 seconds ago and
            // the cache gave a non-empty list.
            if (DateTime.Now.Ticks - tick < 54000000000 && OriginalStatuses != null && OriginalStatuses.Count > 0)
            {
                return;
            }

            LoadNewStatues();
        }

        private void LoadNewStatues()
        {
            if (isLoadingStatus)
            {
                return;
            }

            isLoadingStatus = true;

            // This string carries the ID from StatusHelper.GetSinceOrMaxID, taken from the current
            // head, or "0" when the list is empty.
            string count = "0";

            if (OriginalStatuses != null && OriginalStatuses.Count > 0)
            {
                count = StatusHelper.GetSinceOrMaxID(App.Session.CurrentSection.SectionType, OriginalStatuses[0], true);
            }

            // Picks the request type from the section: types starting with "1" or "2", the exact
            // types "41" or "51" (which also pass the section's ID), daily hot sections, and all
            // others. LoadMoreStatues uses the same selection.
            if (App.Session.CurrentSection.SectionType.StartsWith("1") || App.Session.CurrentSection.SectionType.StartsWith("2"))
            {
                var parameter = StatusHelper.GetParameterLoadNew(CherryConstants.LOAD_STATUS_COUNT, count, App.Session.CurrentSection.SectionID, App.Session.CurrentSection.SectionType) as GetReaderArticleBundle;
                loadNewStatusTask = new GetReaderArticleHttpTask(parameter);
            }
            else if (App.Session.CurrentSection.SectionType == "41" || App.Session.CurrentSection.SectionType == "51")
            {
                var parameter = StatusHelper.GetParameterLoadNew(CherryConstants.LOAD_STATUS_COUNT, count, App.Session.CurrentSection.SectionID, App.Session.CurrentSection.SectionType, App.Session.CurrentSection.ID) as StatusGetBundle;
                loadNewStatusTask = new GetHomeTimelineHttpTask(parameter);
            }
            else if (SectionHelper.IsDailyHotSection(App.Session.CurrentSection))
            {
                // Daily hot requests always use "0" and ignore the current head.
                count = "0";
                var parameter = StatusHelper.GetParameterLoadNew(CherryConstants.LOAD_STATUS_COUNT, count, App.Session.CurrentSection.SectionID, App.Session.CurrentSection.SectionType) as GetHotStatusBundle;
                loadNewStatusTask = new GetHotStatusHttpTask(parameter);
            }
            else
            {
                // RenRen sections also reset the value to "0". The completion handler replaces
                // their whole list to match.
                if (SectionHelper.IsRenRenSection(App.Session.CurrentSection))
                {
                    count = "0";
                }

                var parameter = StatusHelper.GetParameterLoadNew(CherryConstants.LOAD_STATUS_COUNT, count, App.Session.CurrentSection.SectionID, App.Session.CurrentSection.SectionType) as StatusGetBundle;
                loadNewStatusTask = new GetStatusHttpTask(parameter);
            }

            loadNewStatusTask.Completed += new EventHandler<CompleteEventArgs<ObservableCollection<Status>>>(loadNewStatusTask_Completed);
            // A failure shows a toast only while the current page source contains
            // "SectionPage.xaml". The flag is cleared either way.
            loadNewStatusTask.Faulted += (sender, e) =>
            {
                if (ThemeHelper.GetCurrentPageSource().Contains("SectionPage.xaml"))
                {
                    ToastPrompt.Show("加载失败,请检查网络设置", null);
                }
                isLoadingStatus = false;
            };
            loadNewStatusTask.Execute();
        }

        /// <summary>
        /// When no section is current, the result is dropped and nothing else is changed.
        /// </summary>
        void loadNewStatusTask_Completed(object sender, CompleteEventArgs<ObservableCollection<Status>> e)
        {
            if (App.Session.CurrentSection == null)
            {
                return;
            }

            if (e.Result != null && e.Result.Count > 0)
            {
                // The template message is sent only when the list was empty before this load.
                if (OriginalStatuses == null || OriginalStatuses.Count == 0)
                {
                    this.InitializeLBTemplate(e.Result[0]);
                }

                // Only types starting with "2" trim the overlapping last item before merging.
                if (App.Session.CurrentSection.SectionType.StartsWith("2"))
                {
                    FilterForGoogleRss(e.Result);
                }

                if (OriginalStatuses == null)
                {
                    OriginalStatuses = e.Result;
                    StatusesShow = this.StatusAdapter(this.OriginalStatuses);
                }
                else
                {
                    // The whole list is replaced when a full page of LOAD_STATUS_COUNT_INT items
                    // arrives, or for daily hot or RenRen sections. Otherwise the new items are
                    // put in front of the existing ones.
                    if (e.Result.Count == CherryConstants.LOAD_STATUS_COUNT_INT || SectionHelper.IsDailyHotSection(App.Session.CurrentSection) || SectionHelper.IsRenRenSection(App.Session.CurrentSection))
                    {
                        OriginalStatuses = e.Result;
                        StatusesShow = this.StatusAdapter(this.OriginalStatuses);
                    }
                    else
                    {
                        UpdateShowTime(OriginalStatuses);

                        // Inserting at index 0 from the last item backwards keeps the fetched
                        // order. For an existing list [A, B] and a result [X, Y], Y is inserted
                        // and then X, giving [X, Y, A, B].
                        for (int i = e.Result.Count - 1; i >= 0; i--)
                        {
                            this.OriginalStatuses.Insert(0, e.Result[i]);
                        }
                        StatusesShow = this.StatusAdapter(this.OriginalStatuses);
                    }
                }
            }

            isLoadingStatus = false;
        }

        /// <summary>
        /// Follows the same flow as LoadNewStatues but pages from the tail. It also logs a
        /// statistics event each time a request is started.
        /// </summary>
        private void LoadMoreStatues()
        {
            if (isLoadingStatus)
            {
                return;
            }

            isLoadingStatus = true;

            string count = "0";

            if (OriginalStatuses != null && OriginalStatuses.Count > 0)
            {
                // The ID comes from the last item with false, where the head load uses the first
                // item with true.
                count = StatusHelper.GetSinceOrMaxID(App.Session.CurrentSection.SectionType, OriginalStatuses[OriginalStatuses.Count - 1], false);
            }

            if (App.Session.CurrentSection.SectionType.StartsWith("1") || App.Session.CurrentSection.SectionType.StartsWith("2"))
            {
                var parameter = StatusHelper.GetParameterLoadMore(CherryConstants.LOAD_STATUS_COUNT, count, App.Session.CurrentSection.SectionID, App.Session.CurrentSection.SectionType) as GetReaderArticleBundle;
                loadMoreStatusTask = new GetReaderArticleHttpTask(parameter);
            }
            else if (App.Session.CurrentSection.SectionType == "41" || App.Session.CurrentSection.SectionType == "51")
            {
                var parameter = StatusHelper.GetParameterLoadMore(CherryConstants.LOAD_STATUS_COUNT, count, App.Session.CurrentSection.SectionID, App.Session.CurrentSection.SectionType, App.Session.CurrentSection.ID) as StatusGetBundle;
                loadMoreStatusTask = new GetHomeTimelineHttpTask(parameter);
            }
            else if (SectionHelper.IsDailyHotSection(App.Session.CurrentSection))
            {
                var parameter = StatusHelper.GetParameterLoadMore(CherryConstants.LOAD_STATUS_COUNT, count, App.Session.CurrentSection.SectionID, App.Session.CurrentSection.SectionType) as GetHotStatusBundle;
                loadMoreStatusTask = new GetHotStatusHttpTask(parameter);
            }
            else
            {
                var parameter = StatusHelper.GetParameterLoadMore(CherryConstants.LOAD_STATUS_COUNT, count, App.Session.CurrentSection.SectionID, App.Session.CurrentSection.SectionType) as StatusGetBundle;
                loadMoreStatusTask = new GetStatusHttpTask(parameter);
            }

            loadMoreStatusTask.Completed += new EventHandler<CompleteEventArgs<ObservableCollection<Status>>>(loadMoreStatusTask_Completed);
            loadMoreStatusTask.Faulted += (sender, e) =>
            {
                if (ThemeHelper.GetCurrentPageSource().Contains("SectionPage.xaml"))
                {
                    ToastPrompt.Show("加载失败,请检查网络设置", null);
                }
                isLoadingStatus = false;
            };
            loadMoreStatusTask.Execute();

            StatisticsContext.LogEvent(StatisticsContext.EventListPageGetMore);
        }

        /// <summary>
        /// Appends older items. It shares the null-section early return and the flag reset with the
        /// head load.
        /// </summary>
        void loadMoreStatusTask_Completed(object sender, CompleteEventArgs<ObservableCollection<Status>> e)
        {
            if (App.Session.CurrentSection == null)
            {
                return;
            }

            if (e.Result != null && e.Result.Count > 0)
            {
                // UpdateShowTime runs before the null check because it ignores a null list.
                UpdateShowTime(OriginalStatuses);

                if (OriginalStatuses == null)
                {
                    this.InitializeLBTemplate(e.Result[0]);
                    OriginalStatuses = e.Result;
                    StatusesShow = this.StatusAdapter(this.OriginalStatuses);
                }
                else
                {
                    // Both collections are extended item by item rather than rebuilding
                    // StatusesShow. StatusesShow already holds the placeholder, so the new items
                    // land after the existing ones.
                    foreach (Status status in e.Result)
                    {
                        this.OriginalStatuses.Add(status);
                        this.StatusesShow.Add(status);
                    }
                }
            }

            isLoadingStatus = false;
        }

        /// <summary>
        /// OnNavigatedFrom重置
        /// </summary>
        public void DeactivateReset()
        {
            // Saving must come before OriginalStatuses is cleared below. Unlike Reset, this keeps
            // the session's current section.
            SaveStatus();

            if (loadLocalStatusTask != null)
            {
                if (!loadLocalStatusTask.IsCompleted)
                {
                    loadLocalStatusTask.Cancel();
                }
                loadLocalStatusTask = null;
            }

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

            // Clearing the flag lets the next Initialize start a fresh load even if a cancelled
            // task never reported back.
            isLoadingStatus = false;

            OriginalStatuses = null;
            StatusesShow = null;
        }

        /// <summary>
        /// 关闭App重置
        /// </summary>
        public void Reset()
        {
            // Runs before the session fields are cleared, because SaveStatus reads
            // App.Session.CurrentSection.
            SaveStatus();

            if (loadLocalStatusTask != null)
            {
                if (!loadLocalStatusTask.IsCompleted)
                {
                    loadLocalStatusTask.Cancel();
                }
                loadLocalStatusTask = null;
            }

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

            // Unlike DeactivateReset, this also drops the session's current section, section
            // statuses and current status.
            App.Session.CurrentSection = null;
            App.Session.CurrentSectionStatuses = null;
            App.Session.CurrentStatus = null;
            isLoadingStatus = false;

            OriginalStatuses = null;
            StatusesShow = null;
        }

        /// <summary>
        /// 保存列表
        /// </summary>
        public void SaveStatus()
        {
            // Nothing is saved while no list is loaded. An empty list still starts a save with no
            // items.
            if (OriginalStatuses == null)
            {
                return;
            }

            var parameter = new StatusGetBundle()
            {
                SectionID = App.Session.CurrentSection.SectionID,
                SectionType = App.Session.CurrentSection.SectionType
            };

            var statuses = new ObservableCollection<Status>();
            // Caps the save at App.Settings.Download.Count from the head. With 50 loaded statuses
            // and a setting of 20, the first 20 are saved.
            int max = OriginalStatuses.Count > App.Settings.Download.Count ? App.Settings.Download.Count : OriginalStatuses.Count;
            for (int i = 0; i < max; i++)
            {
                statuses.Add(OriginalStatuses[i]);
            }

            // The save task is started and not kept in a field, so the reset methods never cancel
            // it.
            var local = new SaveStatusLocalTask(parameter, statuses);

            local.Execute();
        }

        #region Commands
        private DelegateCommand loadMoreCommand;
        public DelegateCommand LoadMoreCommand
        {
            get
            {
                // The command is created on first access and cached. Each run starts a tail load,
                // which does nothing while another load is in progress.
                return loadMoreCommand ?? (loadMoreCommand = new DelegateCommand(
                                                            () =>
                                                            {
                                                                LoadMoreStatues();
                                                            }));
            }
        }

        private DelegateCommand loadLatesetCommand;
        public DelegateCommand LoadLatesetCommand
        {
            get
            {
                // The command is cached on first access in the same way. Each run starts a head
                // load under the same isLoadingStatus guard.
                return loadLatesetCommand ?? (loadLatesetCommand = new DelegateCommand(
                                                            () =>
                                                            {
                                                                LoadNewStatues();
                                                            }));
            }
        }
        #endregion
    }
}
