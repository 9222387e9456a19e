/*
 * Loads, shows and sends user feedback. Stored items are read first, then replaced by up to 20
 * items from the server, with older pages fetched on demand. One flag, isLoadFeedBack, keeps these
 * loads from overlapping. Every list change goes through FeedbackItemAdapter, which builds the
 * bound list from feedbackItems and puts a header entry first. CreateFeedBack posts the typed text
 * and reports the outcome through a callback. GotoDetails sets CurrentFeedBack and then opens the
 * detail page.
 */
using System;
using System.Windows;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.LocalTasks;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using System.Collections.ObjectModel;
using Microsoft.Phone.Info;
using System.Windows.Navigation;

namespace CydaLin.Cherry.Phone.ViewModels
{
    public class FeedBackViewModel : ViewModelBase<FeedBackViewModel>
    {
        public FeedBackViewModel(INavigationService nav)
            : base(nav)
        {
        }

        #region data

        /// <summary>
        /// Raised after each load or send. It is true only when feedbackItems holds at least one
        /// item.
        /// </summary>
        private bool hasFeedBack;
        public bool HasFeedBack
        {
            get
            {
                return hasFeedBack;
            }
            set
            {
                hasFeedBack = value;
                OnPropertyChanged(m => m.HasFeedBack);
            }
        }

        /// <summary>
        /// Holds the feedback items without the header entry. FeedBackItemsShow is built from this
        /// list, and LoadMoreFeedBack reads its last ID as the paging point.
        /// </summary>
        private ObservableCollection<FeedbackItem> feedbackItems;

        private ObservableCollection<FeedbackItem> feedbackItemsShow;
        public ObservableCollection<FeedbackItem> FeedBackItemsShow
        {
            get
            {
                return feedbackItemsShow;
            }
            set
            {
                feedbackItemsShow = value;
                OnPropertyChanged(m => m.FeedBackItemsShow);
            }
        }

        /// <summary>
        /// Returns a new collection rather than changing the input. An empty or null input gives an
        /// empty list with no header. Three items give four entries, and the first has only IsFirst
        /// set.
        /// </summary>
        private ObservableCollection<FeedbackItem> FeedbackItemAdapter(ObservableCollection<FeedbackItem> originalItems)
        {

            ObservableCollection<FeedbackItem> itemsShow = new ObservableCollection<FeedbackItem>();
            if (originalItems == null || originalItems.Count == 0)
            {
                return itemsShow;
            }
            itemsShow.Add(new FeedbackItem() { IsFirst = true });
            for (int i = 0; i < originalItems.Count; i++)
            {
                itemsShow.Add(originalItems[i]);
            }
            return itemsShow;
        }

        private string feedBackTips = "你好！欢迎使用晨光阅读！\n你有任何意见或建议，都可以在此反馈给我们，来信必复哦，亲！";

        public string FeedBackTips
        {
            get
            {
                return feedBackTips;
            }
        }

        private string feedBackContent;
        public string FeedBackContent
        {
            get
            {
                return feedBackContent;
            }
            set
            {
                feedBackContent = value;
                OnPropertyChanged(m => m.FeedBackContent);
            }
        }

        private FeedbackItem currentFeedBack;
        public FeedbackItem CurrentFeedBack
        {
            set
            {
                currentFeedBack = value;
                OnPropertyChanged(m => m.CurrentFeedBack);
            }
            get
            {
                return currentFeedBack;
            }
        }

        #endregion

        /// <summary>
        /// Set while any load is running. Each load method returns early if it is set, and each
        /// Completed and Faulted handler clears it.
        /// </summary>
        private bool isLoadFeedBack;

        public void LoadFeedBack()
        {
            // Data already in memory is never reloaded from storage. Only LoadNewCommand or
            // LoadMoreCommand fetch again after that.
            if (feedbackItems != null && feedbackItems.Count > 0)
            {
                return;
            }
            if (isLoadFeedBack)
            {
                return;
            }
            isLoadFeedBack = true;
            GetFeedbackLocalTask task = new GetFeedbackLocalTask();
            task.Completed += (sender, e) =>
            {
                HasFeedBack = e.Result != null && e.Result.Count > 0 ? true : false;
                feedbackItems = e.Result;
                FeedBackItemsShow = FeedbackItemAdapter(feedbackItems);
                // The flag must be cleared before LoadNewFeedBack runs. That method returns at
                // once while the flag is set, so otherwise the server fetch would never start.
                isLoadFeedBack = false;
                LoadNewFeedBack();
            };
            // If the stored read fails, no server fetch is started.
            task.Faulted += (sender, e) =>
            {
                HasFeedBack = false;
                isLoadFeedBack = false;
            };
            task.Execute();
        }

        private void LoadNewFeedBack()
        {
            if (isLoadFeedBack)
            {
                return;
            }
            isLoadFeedBack = true;
            GetFeedbackBundle bundle = new GetFeedbackBundle()
            {
                Count = "20",
            };
            if (App.Settings.IsLoggedOn)
            {
                bundle.CydaLinAccount = App.Settings.Account.ID;
            }
            GetFeedbackHttpTask task = new GetFeedbackHttpTask(bundle);
            task.Completed += delegate(object sender, CompleteEventArgs<ObservableCollection<FeedbackItem>> e)
            {
                // A null or empty reply leaves the stored items in place, and HasFeedBack below is
                // based on them. A non-empty reply replaces the list and is saved, so the next
                // LoadFeedBack reads it.
                if (e.Result != null && e.Result.Count > 0)
                {
                    feedbackItems = e.Result;
                    FeedBackItemsShow = FeedbackItemAdapter(feedbackItems);
                    SaveFeedbackLocalTask saveTask = new SaveFeedbackLocalTask(feedbackItems);
                    saveTask.Execute();
                }
                HasFeedBack = (feedbackItems != null && feedbackItems.Count > 0) ? true : false;
                isLoadFeedBack = false;
            };
            task.Faulted += delegate(object sender, FaultEventArgs e)
            {
                HasFeedBack = (feedbackItems != null && feedbackItems.Count > 0) ? true : false;
                isLoadFeedBack = false;
            };
            task.Execute();
        }

        public void LoadMoreFeedBack()
        {
            // Paging needs a last item to start from, so an empty list fetches nothing.
            if (feedbackItems == null || feedbackItems.Count == 0)
            {
                return;
            }
            if (isLoadFeedBack)
            {
                return;
            }
            isLoadFeedBack = true;
            GetFeedbackBundle bundle = new GetFeedbackBundle()
            {
                Count = "20",
                MaxID = feedbackItems[feedbackItems.Count - 1].ID
            };
            if (App.Settings.IsLoggedOn)
            {
                bundle.CydaLinAccount = App.Settings.Account.ID;
            }
            GetFeedbackHttpTask task = new GetFeedbackHttpTask(bundle);
            task.Completed += (sender, e) =>
            {
                if (e.Result != null)
                {
                    // New items are appended to both lists, not rebuilt through the adapter, so
                    // the header stays at index 0. An empty reply adds nothing, and HasFeedBack is
                    // not touched.
                    foreach (FeedbackItem item in e.Result)
                    {
                        feedbackItems.Add(item);
                        FeedBackItemsShow.Add(item);
                    }
                }
                isLoadFeedBack = false;
            };
            task.Faulted += (sender, e) =>
            {
                isLoadFeedBack = false;
            };
            task.Execute();
        }

        #region command
        private DelegateCommand loadNewCommand;
        public DelegateCommand LoadNewCommand
        {
            get
            {
                // Created on first access and cached, so bindings always get the same command
                // instance.
                return loadNewCommand ?? (loadNewCommand = new DelegateCommand(() =>
                {
                    LoadNewFeedBack();
                }));
            }
        }

        private DelegateCommand loadMoreCommand;
        public DelegateCommand LoadMoreCommand
        {
            get
            {
                return loadMoreCommand ?? (loadMoreCommand = new DelegateCommand(() =>
                {
                    LoadMoreFeedBack();
                }));
            }
        }

        /// <summary>
        /// The callback receives a message to show and a success flag. This path does not check or
        /// set isLoadFeedBack, so it can run while a load is in progress.
        /// </summary>
        public void CreateFeedBack(Action<string, bool> complate)
        {
            if (String.IsNullOrEmpty(FeedBackContent))
            {
                complate("反馈不能为空", false);
                return;
            }
            CreateFeedbackBundle bundle = new CreateFeedbackBundle()
            {
                Content = feedBackContent,
                OS = Environment.OSVersion.Version.ToString(),
                PlatName = DeviceStatus.DeviceName,
                Network = 0
            };
            if (App.Settings.IsLoggedOn)
            {
                bundle.CydaLinAccount = App.Settings.Account.ID;
            }
            CreateFeedbackHttpTask task = new CreateFeedbackHttpTask(bundle);
            // A reply counts as success only when it is non-null and its Results flag is true.
            // Anything else reports failure.
            task.Completed += delegate(object sender, CompleteEventArgs<Result> e)
            {
                if (e.Result != null && e.Result.Results)
                {
                    if (feedbackItems == null)
                    {
                        feedbackItems = new ObservableCollection<FeedbackItem>();
                    }
                    FeedbackItem item = new FeedbackItem()
                    {
                        Content = FeedBackContent,
                        Time = ""
                    };
                    // The sent text goes at index 0, and the shown list is rebuilt so the header
                    // stays first. The text is cleared only after this, because the new item is
                    // built from it.
                    feedbackItems.Insert(0, item);
                    FeedBackItemsShow = FeedbackItemAdapter(feedbackItems);
                    HasFeedBack = true;
                    FeedBackContent = null;
                    complate("发送成功", true);
                }
                else
                {
                    complate("发送失败", false);
                }
            };
            task.Faulted += (sender, e) =>
            {
                complate("发送失败", false);
            };
            task.Execute();
        }
        #endregion

        public void GotoDetails(FeedbackItem item)
        {
            if (item == null)
            {
                return;
            }
            // The item is stored before navigating, so it is already set when the detail page
            // opens.
            CurrentFeedBack = item;
            this.NavigationService.Navigate(new Uri("/FeedBackDetailsPage.xaml", UriKind.Relative));
        }

    }
}
