/*
 * Loads and shows one topic section: its details, header image and status list. LoadCurrentTopic
 * fetches details over HTTP, then starts the image download and LoadStatus. LoadStatus reads
 * cached statuses locally and then calls LoadNewTopicStatus to fetch newer ones. Every load step
 * shares the isLoadingCurrentTopic flag, so only one runs at a time. Each completion clears the
 * flag before starting the next step, which would otherwise return immediately. MergeStatus folds
 * fetched pages into TopicStatuses, and ShowTopicStatuses mirrors that list behind a leading
 * placeholder item. SaveStatus writes the newest statuses back to local storage.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using Microsoft.Xna.Framework;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.LocalTasks;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;

namespace CydaLin.Cherry.Phone.ViewModels
{
    public class TopicDetailsViewModel : ViewModelBase<TopicDetailsViewModel>
    {
        public TopicDetailsViewModel(INavigationService nav)
            : base(nav)
        {

        }

        private Section currentTopic;

        public Section CurrentTopic
        {
            get { return currentTopic; }
            set
            {
                currentTopic = value;
                OnPropertyChanged(m => m.CurrentTopic);
            }
        }
        private bool isLoadingCurrentTopic;
        
        public void LoadCurrentTopic()
        {
            // Loading is skipped only when the shown topic already has tags and matches the
            // session's current section by ID.
            if (CurrentTopic != null && CurrentTopic.TopicTags != null && CurrentTopic.SectionID.Equals(App.Session.CurrentSection.SectionID))
            {
                return;
            }
            if (isLoadingCurrentTopic)
            {
                return;
            }
                
            isLoadingCurrentTopic = true;
            // The session section is shown at once while its details load, and is then replaced by
            // the fetched Section.
            CurrentTopic = App.Session.CurrentSection;

            var task = new GetTopicDetailHttpTask(new GetTopicDetailBundle
            {
                SectionID = App.Session.CurrentSection.SectionID
            });
            task.Faulted += (sender, e) =>
            {
                ToastPrompt.Show("加载失败,请检查网络设置");
            
                isLoadingCurrentTopic = false; 
                return;
            };

            task.Completed += (sender, e) =>
            {
                // The flag is cleared before LoadStatus, which returns immediately while it is
                // set.
                isLoadingCurrentTopic = false;
                if (e.Result != null)
                {
                    CurrentTopic = e.Result as Section;
                    TopicTitle = CurrentTopic.Title;
                    DownloadTopicImage();

                    LoadStatus();
                }
                return;
            };

            task.Execute();
        }

        private void DownloadTopicImage()
        {
            string orginalImage = CurrentTopic.Img;
            // The cache path combines the originals directory, the section identity and the image
            // name.
            string image = Helper.ImageHelper.GetImageStoreUrl(Constants.StatusesOriginalDir + Constants.DirectorySeparatorChar + App.Session.CurrentSection.SectionIdentity, orginalImage);
            var task = new ImageTask();
            // A cached file is loaded from its local path; otherwise the remote image at width 480
            // is requested and StoreUrl is set to the local path.
            if (Framework.Phone.IsolatedStorageFileUtils.FileExists(image))
            {
                task.DownLoadUrl = image;
            }
            else
            {
                task.StoreUrl = image;
                task.DownLoadUrl = ImageHelper.GetTarget(orginalImage, 480);
            }
            task.Complated += (sender, e) =>
            {
                TopicBitmapImage = e.DLoadSource;
            };
            ImageDLoader.DownLoad(task);
        }

        private string topicTitle;

        public string TopicTitle
        {
            get { return topicTitle; }
            set
            {
                topicTitle = value;
                OnPropertyChanged(m => m.TopicTitle);
            }
        }

        private BitmapSource topicBitmapImage;

        public BitmapSource TopicBitmapImage
        {
            get { return topicBitmapImage; }
            set
            {
                topicBitmapImage = value;
                OnPropertyChanged(m => m.TopicBitmapImage);
            }
        }

        private void LoadStatus()
        {
            if (isLoadingCurrentTopic)
            {
                return;
            }
            isLoadingCurrentTopic = true;
            var bundle = new StatusGetBundle
            {
                SectionID = CurrentTopic.SectionID,
                SectionType = CurrentTopic.SectionType
            };
            var localTask = new GetStatusLocalTask(bundle);
            localTask.Completed += (sender, e) =>
            {
                // Cleared before LoadNewTopicStatus, which checks the same flag.
                isLoadingCurrentTopic = false;
                TopicStatuses = e.Result;
                ShowTopicStatuses = StatusAdapter(TopicStatuses);

                LoadNewTopicStatus();
            };
            localTask.Faulted += (sender, e) =>
            {
                isLoadingCurrentTopic = false;
            };

            localTask.Execute();
        }

        private void LoadNewTopicStatus()
        {
            if (isLoadingCurrentTopic)
            {
                return;
            }
            // New statuses are requested only once topic details with tags have loaded, and the
            // first tag is used as SubTag.
            if (CurrentTopic == null || CurrentTopic.TopicTags == null)
            {
                return;
            }
            isLoadingCurrentTopic = true;
            // The newest item's Time serves as the since marker; an empty or null list sends "0".
            string sinceId = TopicStatuses == null || TopicStatuses.Count == 0 ? "0" : TopicStatuses[0].Time;
            var task = new GetTopicStatusHttpTask(new GetTopicStatusBundle
            {
                SectionID = CurrentTopic.SectionID,
                SubTag = CurrentTopic.TopicTags[0].ID,
                Count = 10,
                SinceID = sinceId,
                IsShowContent = App.Settings.Download.IsEnableFullText ? "1" : "0"
            });
            task.Faulted += (sender, e) =>
            {
                ToastPrompt.Show("更新失败，请检查网络设置");

                isLoadingCurrentTopic = false;
            };
            task.Completed += (sender, e) =>
            {
                MergeStatus(true, e.Result);
                isLoadingCurrentTopic = false;
            };
            task.Execute();
        }
        /// <summary>
        /// This list has no change notification; views bind to ShowTopicStatuses instead.
        /// </summary>
        public ObservableCollection<Status> TopicStatuses { get; set; }
        private ObservableCollection<Status> showTopicStatuses;
        public ObservableCollection<Status> ShowTopicStatuses
        {
            get { return showTopicStatuses; }
            set
            {
                showTopicStatuses = value;
                OnPropertyChanged(m => m.ShowTopicStatuses);
            }
        }
        private void MergeStatus(bool isNew, ObservableCollection<Status> statuses)
        {
            if (statuses == null || statuses.Count == 0)
            {
                return;
            }
            if (isNew)
            {
                // A full page of 10 replaces the whole list rather than being joined to the older
                // items.
                if (statuses.Count == 10 || TopicStatuses == null || TopicStatuses.Count == 0)
                {
                    TopicStatuses = statuses;
                }
                else
                {
                    // Inserting from the end keeps server order: old [C,D] with new [A,B] becomes
                    // [B,C,D], then [A,B,C,D].
                    for (int i = statuses.Count - 1; i >= 0; i--)
                    {
                        TopicStatuses.Insert(0, statuses[i]);
                    }
                }
            }
            else
            {
                // Older pages are appended to the end, and the list is created if it is missing.
                if (TopicStatuses == null)
                {
                    TopicStatuses = new ObservableCollection<Status>();
                }
                foreach (var s in statuses)
                {
                    TopicStatuses.Add(s);
                }
            }
            // The view list is rebuilt after every merge.
            ShowTopicStatuses = StatusAdapter(TopicStatuses);
        }
        /// <summary>
        /// Always returns a new collection headed by a Status with IsFirst set; a null input gives
        /// a list holding only that placeholder.
        /// </summary>
        private ObservableCollection<Status> StatusAdapter(ObservableCollection<Status> statuses)
        {
            ObservableCollection<Status> result = new ObservableCollection<Status>();
            if (statuses == null)
            {
                result.Add(new Status { IsFirst = true });
            }
            else
            {
                result.Add(new Status {IsFirst = true});
                foreach (var item in statuses)
                {
                    result.Add(item);
                }
            }
            return result;
        }

        private DelegateCommand loadNewTopicStatusCommand;

        /// <summary>
        /// Created lazily once and then reused.
        /// </summary>
        public DelegateCommand LoadNewTopicStatusCommand
        {
            get
            {
                return loadNewTopicStatusCommand ?? (
                    loadNewTopicStatusCommand = new DelegateCommand(() =>
                    {
                        LoadNewTopicStatus();
                    }));
            }
        }

        private DelegateCommand loadMoreTopicStatusCommand;

        public DelegateCommand LoadMoreTopicStatusCommand
        { 
            get
            {
                return loadMoreTopicStatusCommand ?? (
                    loadMoreTopicStatusCommand = new DelegateCommand(()=>
                    {
                        if (isLoadingCurrentTopic)
                        {
                            return;
                        }
                        if (TopicStatuses == null || TopicStatuses.Count == 0)
                        {
                            return;
                        }
                        isLoadingCurrentTopic = true;
                        var task = new GetTopicStatusHttpTask(new GetTopicStatusBundle
                        {
                            SectionID = CurrentTopic.SectionID,
                            SubTag = CurrentTopic.TopicTags[0].ID,
                            Count = 10,
                            MaxID = TopicStatuses[TopicStatuses.Count - 1].Time,
                            IsShowContent = App.Settings.Download.IsEnableFullText ? "1" : "0"
                        });
                        task.Faulted += (sender, e) =>
                        {
                            ToastPrompt.Show("加载失败,请检查网络设置");
            
                            isLoadingCurrentTopic = false;
                        };
                        task.Completed += (sender, e) =>
                        {
                            isLoadingCurrentTopic = false;
                            MergeStatus(false, e.Result);
                        };
                        task.Execute();
                    }));
            }
        }

        /// <summary>
        /// TopicTitle and TopicBitmapImage are left as they are.
        /// </summary>
        public void ReSet()
        {
            CurrentTopic = null;
            TopicStatuses = null;
            ShowTopicStatuses = null;
            App.Session.CurrentSectionStatuses = null;
            App.Session.CurrentStatus = null;
        }

        public void SaveStatus()
        {
            if (TopicStatuses == null || TopicStatuses.Count == 0)
            {
                return;
            }
            var bundle = new StatusGetBundle
            {
                SectionID = CurrentTopic.SectionID,
                SectionType = CurrentTopic.SectionType
            };
            var list = new ObservableCollection<Status>();
            // Saves at most Download.Count of the newest items: 25 statuses with a limit of 20
            // save the first 20. The placeholder lives only in ShowTopicStatuses, so it is never
            // saved.
            int end = TopicStatuses.Count > App.Settings.Download.Count ? App.Settings.Download.Count : TopicStatuses.Count;
            for (int i = 0; i < end; i++)
            {
                list.Add(TopicStatuses[i]);
            }

            var task = new SaveStatusLocalTask(bundle, list);
            task.Execute();
        }
    }
}
