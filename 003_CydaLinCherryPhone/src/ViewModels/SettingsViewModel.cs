/*
 * Backs the settings page: it exposes the app-wide settings object and derived display values
 * (brightness text, download choice, version label, skin index, lock-screen tip) as bindable
 * properties, and lists the social binding entries. InitializeView must run first, since it
 * assigns Settings, which the DownloadSelectIndex setter writes through. ScreenSet either opens
 * the system lock-screen settings or asks for lock-screen access; once granted, it shows the first
 * cached cover image found on disk and starts the periodic background agent. Each property setter
 * raises a change notification so the bound page refreshes.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Windows.Phone.System.UserProfile;
using Windows.System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Caching;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Settings;
using WMAppManifest = CydaLin.Cherry.Framework.Phone.WMAppManifest;

#endregion

namespace CydaLin.Cherry.Phone.ViewModels
{
    public class SettingsViewModel : ViewModelBase<SettingsViewModel>
    {
        /// <summary>
        /// Set by InitializeView to the same object as App.Settings, so edits made through this
        /// view model change the app-wide settings directly; it is null until then.
        /// </summary>
        private SettingsContext settings;
        
        private string luminanceTips;
        private int downloadSelectIndex;
       
        private string version;
        private int modeIndex;
        
        /// <summary>
        /// Holds one of two prompts, "cancel" or "enable", chosen by whether this app currently
        /// supplies the lock-screen image.
        /// </summary>
        private string lockScreenImageTips;

        /// <summary>
        /// The same bind-item instances stored in App.Settings.Social, so changes made through the
        /// list land in the saved settings.
        /// </summary>
        private ObservableCollection<ThirdPartyBindItem> allBindItems;


        public SettingsViewModel(INavigationService nav)
            : base(nav)
        {
        }

       

        public SettingsContext Settings
        {
            get { return settings; }
            set
            {
                settings = value;
                OnPropertyChanged(m => m.Settings);
            }
        }

        public string LuminanceTips
        {
            get { return luminanceTips; }
            set
            {
                luminanceTips = value;
                OnPropertyChanged(m => m.LuminanceTips);
            }
        }

       

        /// <summary>
        /// Writes the matching download count into Settings before notifying, so Settings must
        /// already be assigned or this throws a NullReferenceException. An index of -1 skips the
        /// write and leaves the stored count as it was.
        /// </summary>
        public int DownloadSelectIndex
        {
            get { return downloadSelectIndex; }
            set
            {
                downloadSelectIndex = value;
                if (downloadSelectIndex != -1)
                {
                    Settings.Download.Count = App.Settings.GetDownloadCount(downloadSelectIndex);
                }
                OnPropertyChanged(m => m.DownloadSelectIndex);
            }
        }

        /// <summary>
        /// Unlike the other setters, this notifies only when the value actually changes.
        /// </summary>
        public string Version
        {
            get { return version; }
            set
            {
                if (version != value)
                {
                    version = value;
                    OnPropertyChanged(m => m.Version);
                }
            }
        }

        /// <summary>
        /// The setter does not copy the value back into Settings.Basic.Skin; it only notifies the
        /// view.
        /// </summary>
        public int ModeIndex
        {
            get { return modeIndex; }
            set
            {
                modeIndex = value;
                OnPropertyChanged(m => m.ModeIndex);
            }
        }

     

       
        public string LockScreenImageTips
        {
            get { return lockScreenImageTips; }
            set
            {
                lockScreenImageTips = value;
                OnPropertyChanged(m => m.LockScreenImageTips);
            }
        }

        public ObservableCollection<ThirdPartyBindItem> AllBindItems
        {
            get { return allBindItems; }
            set
            {
                allBindItems = value;
                OnPropertyChanged(m => m.AllBindItems);
            }
        }

        /// <summary>
        /// Order matters here: Settings is assigned before DownloadSelectIndex because that setter
        /// dereferences Settings.
        /// </summary>
        public void InitializeView()
        {
            //加载功能设置
            Settings = App.Settings;

            LuminanceTips = "当前屏幕亮度为：" + Settings.GetLuminanceString();

            //获取选择的下载数量索引
            DownloadSelectIndex = Settings.GetDownloadIndex();


            //获取程序版本号
            var manifest = WMAppManifestUtils.GetWMAppManifest();
            Version = "For Windows Phone v" + manifest.Version.Substring(0, 5);

            // Reads the stored skin into the page's mode selector.
            ModeIndex = Settings.Basic.Skin;

            //检测锁屏Wallpaper状态
            var isDefault = LockScreenManager.IsProvidedByCurrentApplication;
            // The tip reflects the state at load time; ScreenSet updates it when access is
            // requested.
            if (isDefault)
            {
                LockScreenImageTips = "点击取消";
            }
            else
            {
                LockScreenImageTips = "点击开启";
            }

            // Rebuilds the bind list on every page initialization, which also refills any missing
            // social entries.
            InitializeAllBindItems();

        }

        /// <summary>
        /// The first branch leaves LockScreenImageTips unchanged, because turning the feature off
        /// happens on the system page and this method does not observe the result. In the second
        /// branch, the tip changes to the cancel prompt only when access is granted.
        /// </summary>
        public async void ScreenSet()
        {
            if (LockScreenManager.IsProvidedByCurrentApplication)
            {
                await Launcher.LaunchUriAsync(new Uri("ms-settings-lock:"));
            }
            else
            {
                var op = await LockScreenManager.RequestAccessAsync();
                if (op == LockScreenRequestResult.Granted)
                {
                    LockScreenImageTips = "点击取消";
                    // GetNewestImage returns an empty string when no cached cover exists, and then
                    // the current lock-screen image is left alone.
                    var newestImage = GetNewestImage();
                    if (!string.IsNullOrEmpty(newestImage))
                    {
                        UpdateLockScreen(newestImage);
                    }
                    //watch live
                    PeriodicTaskHelper.StartPeriodicAgent(PeriodicTaskHelper.CherryLiveTileTask);

                }
                else
                {
                    LockScreenImageTips = "点击开启";
                }
            }
        }

        private void UpdateLockScreen(string filePathOfTheImage, bool isAppResource = true)
        {
            const string prefix = "ms-appdata:///local/";
            try
            {
                var uri = new Uri(prefix + filePathOfTheImage, UriKind.Absolute);
                LockScreen.SetImageUri(uri);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns a local-storage path suitable for UpdateLockScreen, or an empty string when no
        /// cover image is available.
        /// </summary>
        private string GetNewestImage()
        {
            // Reads the cover status list from the file-backed cache rather than from memory.
            ICache cache = Cache.GetCache(CachePolicy.File);

            var statusList = cache.Get<ObservableCollection<CoverStatus>>(Constants.Path_CoverStatus);

            string fileName = string.Empty;
            // Takes the first entry whose image file exists in isolated storage, so the list order
            // decides which cover counts as newest. If the cache holds no list, no cover is found.
            if (statusList == null)
            {
                return fileName;
            }
            foreach (var coverStatus in statusList)
            {

                // Maps the cover's remote URL to the path under which the cover page image is
                // stored locally, so existence can be checked before use.
                var coverPageName = ImageHelper.GetImageStoreUrl(Constants.CoverPage, coverStatus.OriginalImageUrl);
                //判断图片是否已存在
                bool isExisted = IsolatedStorageFileUtils.FileExists(coverPageName);
                if (isExisted)
                {
                    fileName = coverPageName;
                    break;
                }
            }
            return fileName;
        }

        /// <summary>
        /// Moves to the feedback page through the injected navigation service.
        /// </summary>
        public void GotoFeedBack()
        {
            NavigationService.Navigate(new Uri("/FeedbackPage.xaml", UriKind.Relative));
        }


        /// <summary>
        /// Logs the rate event before opening the store review page, so the event is recorded even
        /// if the user cancels the review.
        /// </summary>
        public void GotoRate()
        {
            StatisticsContext.LogEvent(StatisticsContext.EventOtherOnRateForApp);
            PhoneTaskHelper.ShowMarketplaceReviewTask();
        }

        //加载所有绑定标签


        public void InitializeAllBindItems()
        {
            // A fresh collection is assigned so the setter raises one change notification; items
            // are then added in a fixed order, which is the display order: CydaLin, Sina Weibo,
            // Tencent Weibo, Renren, Google Reader, HuaBan, DouBan, YouDao, YinXiang, Evernote,
            // Instapaper, Pocket, Email.
            AllBindItems = new ObservableCollection<ThirdPartyBindItem>();
            // Each social slot that is null gets a default item stored back into settings, so
            // later code can use App.Settings.Social entries without null checks.
            if (App.Settings.Social.CydaLin == null)
            {
                App.Settings.Social.CydaLin = new CydaLinBindItem();
            }
            // ImageUrl is reassigned from application resources on every call, so any stored value
            // is replaced by the current resource.
            App.Settings.Social.CydaLin.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemCydaLin"];
            AllBindItems.Add(App.Settings.Social.CydaLin);

            if (App.Settings.Social.SinaWeibo == null)
            {
                App.Settings.Social.SinaWeibo = new SinaBindItem();
            }
            App.Settings.Social.SinaWeibo.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemSinaWeibo"];
            AllBindItems.Add(App.Settings.Social.SinaWeibo);

            if (App.Settings.Social.TencentWeibo == null)
            {
                App.Settings.Social.TencentWeibo = new TencentBindItem();
            }
            App.Settings.Social.TencentWeibo.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemTencentWeibo"];
            AllBindItems.Add(App.Settings.Social.TencentWeibo);

            if (App.Settings.Social.Renren == null)
            {
                App.Settings.Social.Renren = new RenrenBindItem();
            }
            App.Settings.Social.Renren.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemRenren"];
            AllBindItems.Add(App.Settings.Social.Renren);
            
            if (App.Settings.Social.GoogleReader == null)
            {
                App.Settings.Social.GoogleReader = new GoogleReaderBindItem();
            }
            App.Settings.Social.GoogleReader.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemGoogleReader"];
            AllBindItems.Add(App.Settings.Social.GoogleReader);

            if (App.Settings.Social.HuaBan == null)
            {
                App.Settings.Social.HuaBan = new HuaBanBindItem();
            }
            App.Settings.Social.HuaBan.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemHuaban"];
            AllBindItems.Add(App.Settings.Social.HuaBan);

            if (App.Settings.Social.DouBanBroadcast == null)
            {
                App.Settings.Social.DouBanBroadcast = new DouBanBroadcastBindItem();
            }
            App.Settings.Social.DouBanBroadcast.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemDouBan"];
            AllBindItems.Add(App.Settings.Social.DouBanBroadcast);

            if (App.Settings.Social.YouDaoNote == null)
            {
                App.Settings.Social.YouDaoNote = new YouDaoNoteBindItem();
            }
            App.Settings.Social.YouDaoNote.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemYouDao"];
            AllBindItems.Add(App.Settings.Social.YouDaoNote);

            if (App.Settings.Social.YinXiang == null)
            {
                App.Settings.Social.YinXiang = new YinXiangBindItem();
            }
            // YinXiang takes its icon from the Evernote resource key.
            App.Settings.Social.YinXiang.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemEvernote"];
            AllBindItems.Add(App.Settings.Social.YinXiang);

            if (App.Settings.Social.Evernote == null)
            {
                App.Settings.Social.Evernote = new EvernoteBindItem();
            }
            App.Settings.Social.Evernote.ImageUrl = (string) Application.Current.Resources["CherryImageShareItemEvernote"];
            AllBindItems.Add(App.Settings.Social.Evernote);

            if (App.Settings.Social.Instapaper == null)
            {
                App.Settings.Social.Instapaper = new InstapaperBindItem();
            }
            App.Settings.Social.Instapaper.ImageUrl = (string) Application.Current.Resources["CherryImageShareItemInstapaper"];
            AllBindItems.Add(App.Settings.Social.Instapaper);

            if (App.Settings.Social.Pocket == null)
            {
                App.Settings.Social.Pocket = new PocketBindItem();
            }
            App.Settings.Social.Pocket.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemPocket"];
            AllBindItems.Add(App.Settings.Social.Pocket);

            if (App.Settings.Social.Email == null)
            {
                App.Settings.Social.Email = new EmailBindItem();
            }
            App.Settings.Social.Email.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemEmail"];
            // Email is added last, giving thirteen entries in total.
            AllBindItems.Add(App.Settings.Social.Email);
        }
    }
}
