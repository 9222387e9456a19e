/*
 * Drives a picture viewer that pages through the images attached to the current status in
 * App.Session. Initialize picks the image list and a starting index, and MoveToNext and MoveToPrev
 * step that index. Each of them ends in SetValue, which works out the local store path and then
 * either finds the file already stored or downloads it through ImageDLoader. When the current
 * image is ready, OnLoadImageComplate stops the busy indicator and raises LoadImageComplate.
 * Initialize must run first, because ImageList is null until it does.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Ink;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service;
using Microsoft.Phone.Controls;
using System.Windows.Resources;
using CydaLin.Cherry.Phone;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Service.Models;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;

namespace CydaLin.Cherry.Phone.ViewModels
{
    public class ViewPictureViewModel : ViewModelBase<ViewPictureViewModel>
    {
        public ViewPictureViewModel(INavigationService nav)
            : base(nav)
        {
        }

        public event EventHandler LoadImageComplate;

        public void OnLoadImageComplate(object sender, EventArgs e)
        {
            // Stops the indicator through the dispatcher because this method is also reached from
            // task_Complated. The event itself is raised on whichever thread called in.
            UIDispatcher.Current.BeginInvoke(() =>
            {
                GlobalIndicator.Instance.StopBusy();
            });
            if (LoadImageComplate != null)
            {
                LoadImageComplate(sender, e);
            }
        }

        /// <summary>
        /// 图片列表
        /// </summary>
        private ObservableCollection<Image> ImageList
        {
            get;
            set;
        }

        private string pageTitle;
        public string PageTitle
        {
            get
            {
                return pageTitle;
            }
            set
            {
                if (this.pageTitle != value)
                {
                    this.pageTitle = value;
                    // Tell the page that the property changed
                    OnPropertyChanged(m => m.PageTitle);
                }
            }
        }

        /// <summary>
        /// 当前图片的索引
        /// </summary>
        private int CurrentIndex
        {
            get;
            set;
        }

        /// <summary>
        /// 当前图片的本地地址
        /// </summary>
        public string CurrentLocalUrl
        {
            get;
            set;
        }

        /// <summary>
        /// 当前图片的原始地址
        /// </summary>
        public string CurrentOriginalImageUrl
        {
            get;
            set;
        }

        /// <summary>
        /// 通过一张图片的原始地址来初始化
        /// </summary>
        /// <param name="url"></param>
        public void Initialize(string url)
        {
            // When the current status has no image list, a one-item list holding the given URL is
            // used. There is then always at least one image, so index 0 is valid.
            if (App.Session.CurrentStatus.LinkContent == null || App.Session.CurrentStatus.LinkContent.ImageList == null || App.Session.CurrentStatus.LinkContent.ImageList.Count == 0)
            {
                ImageList = new ObservableCollection<Image>();
                ImageList.Add(new Image() { OriginalUrl = url });
            }
            else
            {
                ImageList = App.Session.CurrentStatus.LinkContent.ImageList;
            }
            if (App.Session.CurrentSection != null)
            {
                // For section types starting with "5" or "4" the given URL is ignored. The
                // status's own ImageUrl is shown, or the retweeted status's ImageUrl when the
                // status image has no OriginalUrl.
                if (App.Session.CurrentSection.SectionType.StartsWith("5") || App.Session.CurrentSection.SectionType.StartsWith("4"))
                {
                    PageTitle = "1/1";
                    CurrentIndex = 0;
                    string src = String.Empty;
                    if (string.IsNullOrEmpty(App.Session.CurrentStatus.Image.OriginalUrl))
                    {
                        src = App.Session.CurrentStatus.RetweetedStatus.ImageUrl;
                    }
                    else
                    {
                        src = App.Session.CurrentStatus.ImageUrl;
                    }
                    SetValue(src);
                    return;
                }
            }

            if (string.IsNullOrEmpty(url))
            {
                CurrentIndex = 0;
                SetValue();
                return;
            }

            // A local URL is matched by rebuilding each image's store path under the current
            // section's directory and comparing the strings exactly. This branch expects
            // CurrentSection to be set.
            if (ImageHelper.IsLocalImage(url))
            {
                bool isExist = false;
                for (int i = 0; i < ImageList.Count; i++)
                {
                    string localImageUrl = ImageHelper.GetImageStoreUrl(Constants.StatusesOriginalDir + Constants.DirectorySeparatorChar + App.Session.CurrentSection.SectionIdentity, ImageList[i].OriginalUrl);
                    if (localImageUrl.Equals(url))
                    {
                        isExist = true;
                        CurrentIndex = i;
                        SetValue();
                        break;
                    }
                }
                if (!isExist)
                {
                    CurrentIndex = 0;
                    SetValue();
                    return;
                }
            }
            else
            {
                // A remote URL selects the first image whose OriginalUrl contains it, ignoring
                // case. When nothing matches, IndexOf(null) returns -1 and the index falls back to
                // 0.
                Image urlModel = ImageList.FirstOrDefault((i) =>
                {
                    return (i.OriginalUrl.ToLower()).Contains(url.ToLower());
                });
                CurrentIndex = ImageList.IndexOf(urlModel);
                if (CurrentIndex == -1)
                {
                    CurrentIndex = 0;
                }
                SetValue();
            }
        }

        public bool MoveToNext()
        {
            // With three images the index can rise only to 2. At the last image this returns false
            // and leaves the state unchanged.
            if (CurrentIndex < ImageList.Count - 1)
            {
                CurrentIndex += 1;
                SetValue();
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool MoveToPrev()
        {
            // Returns false at index 0 without reloading anything.
            if (CurrentIndex >= 1)
            {
                CurrentIndex -= 1;
                SetValue();
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// 根据索引设置CurrentOriginal,CurrentLocalUrl
        /// </summary>
        public void SetValue(string originalUrl = null)
        {
            // An explicit originalUrl takes the place of the list entry but leaves CurrentIndex
            // unchanged, so the page title still counts from the list.
            if (string.IsNullOrEmpty(originalUrl))
            {
                CurrentOriginalImageUrl = ImageList[CurrentIndex].OriginalUrl;
            }
            else
            {
                CurrentOriginalImageUrl = originalUrl;
            }
            // Files are stored in a per-section subdirectory when a section is current, and
            // directly in StatusesOriginalDir otherwise.
            CurrentLocalUrl = ImageHelper.GetImageStoreUrl(App.Session.CurrentSection == null ? Constants.StatusesOriginalDir : Constants.StatusesOriginalDir + Constants.DirectorySeparatorChar + App.Session.CurrentSection.SectionIdentity, CurrentOriginalImageUrl);

            if (IsolatedStorageFileUtils.FileExists(CurrentLocalUrl))
            {
                GlobalIndicator.Instance.StartBusy("", true);
                OnLoadImageComplate(this, new EventArgs());
            }
            else
            {
                GlobalIndicator.Instance.StartBusy("", true);
                ImageTask task = new ImageTask()
                {
                    DownLoadUrl = ImageHelper.GetTarget(CurrentOriginalImageUrl, ImageHelper.ContentImageWidth),
                    StoreUrl = CurrentLocalUrl
                };
                // If a task for the same download already exists, the handler is attached to that
                // task and no second download is started.
                ImageTask local = ImageDLoader.GetTask(task);
                if (local != null)
                {
                    task = local;
                    task.Complated += new DownLoadCompleted(task_Complated);
                }
                else
                {
                    task.Complated += new DownLoadCompleted(task_Complated);
                    ImageDLoader.DownLoad(task);
                }
            }
            // The title is one-based: index 2 of 5 images gives "3/5".
            PageTitle = string.Format("{0}/{1}", CurrentIndex + 1, ImageList.Count);
        }

        private void task_Complated(object sender, DLoadComplateEventArgs e)
        {
            ImageTask task = sender as ImageTask;
            // A finished download counts only if its StoreUrl equals the current CurrentLocalUrl,
            // so downloads for images the user has already left are ignored.
            if (task.StoreUrl.Equals(CurrentLocalUrl))
            {
                OnLoadImageComplate(this, new EventArgs());
            }
        }
    }
}
