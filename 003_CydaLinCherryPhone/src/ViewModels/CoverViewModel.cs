/*
 * Drives a cover screen that shows one status with its image, falling back to a bundled default
 * image and a fixed text. LoadCoverStatus fills the status list from the file cache, starts image
 * downloads and picks the current status, then fetches three statuses from the server at most once
 * every 2.5 hours. New statuses are merged in front of the list, the first six are saved back, and
 * missing images are downloaded. When a download finishes and the app is the lock screen provider,
 * the lock screen is set to the first stored image in the list. UpdateCoverStatus rotates to the
 * next status whose image is already on disk.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.LocalTasks;

using CydaLin.Cherry.Service.Caching;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Phone.Helper;
using Windows.Phone.System.UserProfile;
using CydaLin.Cherry.Framework.Phone;

namespace CydaLin.Cherry.Phone.ViewModels
{
    public class CoverViewModel : ViewModelBase<CoverViewModel>
    {
        /// <summary>
        /// Ordered newest first once merges have run, because new items are inserted at index 0.
        /// </summary>
        private ObservableCollection<CoverStatus> coverStatus;
        private CoverStatus currentCoverStatus;
        /// <summary>
        /// The image URL shown before the last switch; HasCoverStatusChanged compares against it.
        /// </summary>
        private string lastImageUrl;
        private string currentImageUrl;
        /// <summary>
        /// Guards against a second load starting while a server fetch is still running.
        /// </summary>
        private bool isLoadingCoverStatus;

        public ObservableCollection<CoverStatus> CoverStatus
        {
            get { return this.coverStatus; }
            set { this.coverStatus = value; this.OnPropertyChanged(m => m.CoverStatus); }
        }

        public CoverStatus CurrentCoverStatus
        {
            get { return this.currentCoverStatus; }
            set { this.currentCoverStatus = value; this.OnPropertyChanged(m => m.CurrentCoverStatus); }
        }

        public string CurrentImageUrl
        {
            get { return this.currentImageUrl; }
            set { this.currentImageUrl = value; this.OnPropertyChanged(m => m.CurrentImageUrl); }
        }

        /// <summary>
        /// Returns false only when a current URL exists and equals the previous one, so an initial
        /// null URL always counts as changed.
        /// </summary>
        public bool HasCoverStatusChanged()
        {
            if (CurrentImageUrl != null && CurrentImageUrl.Equals(lastImageUrl))
            {
                return false;
            }

            return true;
        }

        public void LoadCoverStatus(Action comlate)
        {
            // If statuses are already loaded or a load is running, the callback still runs so
            // callers are never left waiting.
            if (isLoadingCoverStatus || (this.coverStatus != null && this.coverStatus.Count > 0))
            {
                if (comlate != null)
                {
                    comlate();
                }
                return;
            }
            this.isLoadingCoverStatus = true;

            var cache = Cache.GetCache(CachePolicy.File);

            // The cache may hold nothing, leaving CoverStatus null; the later methods all check
            // for null.
            this.CoverStatus = cache.Get<ObservableCollection<CoverStatus>>(Constants.Path_CoverStatus);

            //下载已缓存的图片
            this.DownLoadImage();

            //按现有历史进行设置
            this.UpdateCoverStatus();
            
            //完成
            if (comlate != null)
            {
                // The callback runs after the cached data is applied, before any server fetch, so
                // later server results reach the view only through property change notices.
                comlate();
            }

            //本地设置2.5小时
            var lastUpdateCoverStatusTime = PersistData.GetValueOrDefault("LastUpdateCoverStatusTime", DateTime.Now.Ticks - 90000000000L);
            // The fetch is skipped only when it is recent and a cached list exists; an empty cache
            // forces a fetch.
            if (DateTime.Now.Ticks - lastUpdateCoverStatusTime < 90000000000L
                && this.CoverStatus != null)
            {
                this.isLoadingCoverStatus = false;
                return;
            }

            var getCoverPageHttpTask = new GetCoverPageHttpTask(new GetCoverPageBundle()
            {
                Count = "3",
            });

            // Merge runs before save so the saved six include the new items, and the timestamp is
            // stored only on success so a failed fetch is retried on the next load.
            getCoverPageHttpTask.Completed += (sender, e) =>
                {
                    //合并
                    this.MergeCoverStatus(e.Result);

                    //更新历史
                    this.SaveCoverStatus();

                    //开始新的下载及缓存
                    this.DownLoadImage();

                    PersistData.AddOrUpdateValue("LastUpdateCoverStatusTime", DateTime.Now.Ticks);
                    this.isLoadingCoverStatus = false;
                };

            // A failed fetch only clears the loading flag; the cached list and the current status
            // stay as they are.
            getCoverPageHttpTask.Faulted += (sender, e) =>
            {
                this.isLoadingCoverStatus = false;
            };
            getCoverPageHttpTask.Execute();

        }

        //合并状态
        private void MergeCoverStatus(ObservableCollection<Status> downLoadStatus)
        {
            // Statuses without an image URL are skipped in both branches, so every CoverStatus has
            // an image to show.
            if (downLoadStatus == null)
            {
                return;
            }

            //当前为空
            if (CoverStatus == null || CoverStatus.Count == 0)
            {
                CoverStatus = new ObservableCollection<CoverStatus>();
                for (int i = 0; i < downLoadStatus.Count; i++)
                {
                    if (!string.IsNullOrEmpty(downLoadStatus[i].ImageUrl))
                    {
                        CoverStatus.Add(new CoverStatus()
                        {
                            ID = downLoadStatus[i].ID,
                            Content = downLoadStatus[i].Content,
                            OriginalImageUrl = downLoadStatus[i].Image.OriginalUrl,
                        });
                    }
                }
                return;
            }

            //放在前面
            for (var i = downLoadStatus.Count - 1; i >= 0; i--)
            {
                //fix:不能多次拼接
                var addNew = true;
                // Statuses whose ID is already in the list are skipped, so repeated fetches do not
                // add the same status twice.
                foreach (var pair in CoverStatus)
                {
                    if (downLoadStatus[i].ID.Equals(pair.ID))
                    {
                        addNew = false;
                        break;
                    }
                }
                if (addNew && !string.IsNullOrEmpty(downLoadStatus[i].ImageUrl))
                {
                    CoverStatus.Insert(0, new CoverStatus()
                    {
                        ID = downLoadStatus[i].ID,
                        Content = downLoadStatus[i].Content,
                        OriginalImageUrl = downLoadStatus[i].Image.OriginalUrl,
                    });
                }
            }
        }

        /// <summary>
        /// Only a status whose image file is already stored can become current. Otherwise the
        /// placeholder text and bundled image are shown.
        /// </summary>
        public void UpdateCoverStatus()
        {
            var hasChanged = false;
            var currentImageStoreUrl = "";
            if (CoverStatus != null && CoverStatus.Count > 0)
            {
                if (CurrentCoverStatus == null)
                {
                    foreach (var pair in CoverStatus)
                    {
                        currentImageStoreUrl = ImageHelper.GetImageStoreUrl(Constants.CoverPage, pair.OriginalImageUrl);
                        if (ImageHelper.IsImageExist(currentImageStoreUrl))
                        {
                            CurrentCoverStatus = pair;
                            hasChanged = true;
                            break;
                        }
                    }
                }
                else
                {
                    // IndexOf gives -1 for the placeholder, so the search then starts at index 0.
                    // With three items and the current one at index 1, the indexes checked are 2,
                    // 0 and 1. The search can come back to the same item.
                    var current = CoverStatus.IndexOf(CurrentCoverStatus);
                    //query all
                    foreach (var pair in CoverStatus)
                    {
                        current++;
                        var index = current % CoverStatus.Count;
                        currentImageStoreUrl = ImageHelper.GetImageStoreUrl(Constants.CoverPage, CoverStatus[index].OriginalImageUrl);
                        if (ImageHelper.IsImageExist(currentImageStoreUrl))
                        {
                            CurrentCoverStatus = CoverStatus[index];
                            hasChanged = true;
                            break;
                        }
                    }
                }
            }

            if (hasChanged)
            {
                //切换
                this.lastImageUrl = this.CurrentImageUrl;
                this.CurrentImageUrl = currentImageStoreUrl;
            }
            else
            {
                this.CurrentCoverStatus = new CoverStatus()
                {
                    Content = "学会让自己安静，把思维沉浸下来。",
                };
                this.lastImageUrl = this.CurrentImageUrl;
                this.CurrentImageUrl = "/Assets/Images/Generic/coverDefaultImage.jpg";
            }
        }

        private void DownLoadImage()
        {
            if (CoverStatus == null)
            {
                return;
            }

            // Each status without a stored file gets its own download task. The download URL comes
            // from the cover width, and the status is attached as the task state.
            foreach (var pair in CoverStatus)
            {
                var storeImageUrl = ImageHelper.GetImageStoreUrl(Constants.CoverPage, pair.OriginalImageUrl);

                if (!ImageHelper.IsImageExist(storeImageUrl))
                {
                    var task = new ImageTask()
                    {
                        DownLoadUrl = ImageHelper.GetTarget(pair.OriginalImageUrl, ImageHelper.CoverImageWidth),
                        StoreUrl = storeImageUrl,
                        State = pair,
                    };
                    task.Complated += (sender, e) =>
                        {
                            // The lock screen is only changed when this app is its current
                            // provider.
                            var isProvided = LockScreenManager.IsProvidedByCurrentApplication;

                            if (!isProvided)
                                return;

                            var newestImage = GetNewestImage();

                            if (!string.IsNullOrEmpty(newestImage))
                            {
                                UpdateLockScreen(newestImage);
                            }
                        };
                    ImageDLoader.DownLoad(task);
                }
            }

        }

        private void UpdateLockScreen(string filePathOfTheImage)
        {
            string lockScreenPath = "ms-appdata:///local/";

            string lockScreenFilePath = string.Format("{0}{1}", lockScreenPath, filePathOfTheImage);

            // Any error from building the URI or setting the lock screen is swallowed, so a failed
            // lock screen update does not affect the download callback.
            try
            {
                var imageUri = new Uri(lockScreenFilePath, UriKind.Absolute);
                LockScreen.SetImageUri(imageUri);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the first status in list order whose file exists, or an empty string. Since
        /// merged items sit in front, this is usually the newest.
        /// </summary>
        private string GetNewestImage()
        {
            if (CoverStatus == null)
            {
                return string.Empty;
            }

            var returnValue = string.Empty;
            foreach (var pair in CoverStatus)
            {
                var storeImageUrl = ImageHelper.GetImageStoreUrl(Constants.CoverPage, pair.OriginalImageUrl);
                if (IsolatedStorageFileUtils.FileExists(storeImageUrl))
                {
                    returnValue = storeImageUrl;
                    break;
                }
            }
            return returnValue;
        }


        private void SaveCoverStatus()
        {
            if (CoverStatus == null)
            {
                return;
            }

            //保留最新六张
            var savedStatus = new ObservableCollection<CoverStatus>();
            for (int i = 0; i < CoverStatus.Count; i++)
            {
                // Indexes 0 to 5 are kept, which is the first six and the newest after a merge.
                if (i > 5)
                {
                    break;
                }
                savedStatus.Add(CoverStatus[i]);
            }

            //存储
            var getSaveCoverPageLocalTask = new SaveCoverPageLocalTask(savedStatus);
            getSaveCoverPageLocalTask.Execute();
        }

        public void Reset()
        {
            // Clearing the list lets the next LoadCoverStatus read the cache again. The default
            // image and text are shown at once.
            this.CoverStatus = null;
            this.CurrentCoverStatus = new CoverStatus()
            {
                Content = "学会让自己安静，把思维沉浸下来。",
            };
            this.lastImageUrl = this.CurrentImageUrl;
            this.CurrentImageUrl = "/Assets/Images/Generic/coverDefaultImage.jpg";
        }

        public CoverViewModel() : base(null) { }
    }
}
