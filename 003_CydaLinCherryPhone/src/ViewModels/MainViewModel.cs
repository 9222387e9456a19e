/*
 * Backs the phone app's home screen. It covers the signed-in account display, the tiled channel
 * pages, the cached "daily hot" tile, grouping and reordering of the user's subscribed sections,
 * and navigation to other pages. Most state is shared through the UserSectionHelper singleton and
 * App.Settings. Sections must be loaded with LoadSections before InitializeTileMode builds the
 * tile list. Paging and the hot-tile loaders read that list, and the hot entry is always kept at
 * index 0 when present.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Messages;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Phone.Core;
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
    public class MainViewModel : ViewModelBase<MainViewModel>
    {
        /// <summary>
        /// Group keys for GetUserSectionGroups, in display order: '#' followed by A to Z, which
        /// gives 27 groups.
        /// </summary>
        private const string keys = "#ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        public MainViewModel(INavigationService nav)
            : base(nav)
        {
            // Every change to the shared section collection is forwarded as a
            // "MsgUserSectionChanged" message, so views can refresh without holding a reference to
            // UserSectionHelper.
            UserSectionHelper.Instance.UserSectionsChanged += Instance_UserSectionsChanged;

            // Restores the saved list/tile choice, defaulting to tile mode (false) on first run.
            IsListModeSection = PersistData.GetValueOrDefault<bool>("IsListModeSection", false);
        }

        private void Instance_UserSectionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Messenger.Default.Send(true, "MsgUserSectionChanged");
        }

        #region 帐号相关

        private bool isLogon = false;
        public bool IsLogon
        {
            get
            {
                return isLogon;
            }
            set
            {
                isLogon = value;
                OnPropertyChanged(m => m.IsLogon);
            }
        }

        private string avatarImageUrl;
        public string AvatarImageUrl
        {
            get
            {
                return avatarImageUrl;
            }
            set
            {
                avatarImageUrl = value;
                OnPropertyChanged(m => m.AvatarImageUrl);
            }
        }

        private string userName;
        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
                OnPropertyChanged(m => m.UserName);
            }
        }

        /// <summary>
        /// Copies the account into the bound properties when logged on. Otherwise it shows the home
        /// logo resource as the avatar and an empty name.
        /// </summary>
        public void InitializeAccount()
        {
            if (App.Settings.IsLoggedOn)
            {
                IsLogon = true;
                AvatarImageUrl = App.Settings.Account.Avatar;
                UserName = App.Settings.Account.ScreenName;
            }
            else
            {
                IsLogon = false;
                AvatarImageUrl = Application.Current.Resources["CherryImageHomeLogo"].ToString();
                UserName = "";
            }
        }

        private DelegateCommand accountCommand;
        public DelegateCommand AccountCommand
        {
            get
            {
                return accountCommand ?? (accountCommand = new DelegateCommand(() =>
                {
                    if (App.Settings.IsLoggedOn)
                    {
                        LoginOut();
                    }
                    else
                    {
                        NavigationService.Navigate(new Uri("/LoginPage.xaml", UriKind.Relative));
                    }
                }));
            }
        }

        /// <summary>
        /// Only acts after the user confirms. The section sync, section reset and favorites reset
        /// come first; the account is then cleared and persisted. InitializeAccount runs after that
        /// so the bound properties follow the now-empty settings, and the completion message is
        /// sent last.
        /// </summary>
        private void LoginOut()
        {
            if (MessageBox.Show("退出后本地关注频道将被重置，通过再次登录你的鲜果帐号，可以继续阅读关注的频道。", "退出登录", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                UserSectionHelper.Instance.SyncUserSection(SectionSyncType.LogOut, true);
                UserSectionHelper.Instance.ResetSections();

                App.Session.ClearFavorite();
                App.Settings.Account = null;
                App.Settings.Persist();

                ViewModelLocator.Instance.FavoritesVM.ReSet();

                InitializeAccount();

                Messenger.Default.Send(true, "MsgLogoutComplate");
            }
        }

        #endregion

        #region 频道平铺相关

        private bool isListModeSection = false;
        public bool IsListModeSection
        {
            get
            {
                return isListModeSection;
            }
            set
            {
                // Each assignment is written to persistent storage at once, so the constructor
                // reads back the last mode. No property-change notification is raised.
                isListModeSection = value;
                PersistData.AddOrUpdateValue("IsListModeSection", isListModeSection);
            }
        }

        /// <summary>
        /// Count of tile pages. InitializeMaxPageCount computes it, and every paging method checks
        /// against it.
        /// </summary>
        public int MaxTileSectionPageCount { get; private set; }
        private int currentTileSectionPageIndex = 0;
        /// <summary>
        /// Built by InitializeTileSection. When a daily hot section exists it sits at index 0 with
        /// IsHotThread set, and the hot-thread methods rely on that position.
        /// </summary>
        private List<TileSection> tileSections = null;

        public List<TileSection> GetCurrentPageTileSection()
        {
            return GetTileSectionFromPageIndex(currentTileSectionPageIndex);
        }

        /// <summary>
        /// Returns the tiles for one page, or an empty list for an out-of-range page or no tiles.
        /// Each page holds 8 slots. When the first tile is the hot tile it fills two slots, so page
        /// 0 shows indices 0..6 and page p&gt;0 starts at 8p-1. For example, 10 tiles with hot
        /// gives page 0 = 0..6 and page 1 = 7..9. Without hot, page p is 8p..8p+7, cut off at the
        /// last tile.
        /// </summary>
        public List<TileSection> GetTileSectionFromPageIndex(int pageIndex)
        {
            int startIndex = 0;
            int endIndex = 0;
            List<TileSection> tileSectionList = new List<TileSection>();

            if (pageIndex < 0 || pageIndex > MaxTileSectionPageCount - 1)
            {
                return tileSectionList;
            }

            if (this.tileSections == null || this.tileSections.Count == 0)
            {
                return tileSectionList;
            }

            if (this.tileSections[0].IsHotThread)
            {
                if (pageIndex == 0)
                {
                    startIndex = 0;
                }
                else
                {
                    startIndex = pageIndex * 8 - 1;
                }

                // Ends at 8p+6 unless fewer tiles remain. For example, 20 tiles and page 1 gives
                // 20 < 15 false, so endIndex = 14.
                endIndex = this.tileSections.Count < pageIndex * 8 + 7 ? this.tileSections.Count - 1 : pageIndex * 8 + 6;
            }
            else
            {
                if (pageIndex == 0)
                {
                    startIndex = 0;
                }
                else
                {
                    startIndex = pageIndex * 8;
                }

                endIndex = this.tileSections.Count < pageIndex * 8 + 8 ? this.tileSections.Count - 1 : pageIndex * 8 + 7;
            }

            for (int i = startIndex; i <= endIndex; i++)
            {
                tileSectionList.Add(this.tileSections[i]);
            }

            return tileSectionList;
        }

        /// <summary>
        /// Order matters: the page count depends on the rebuilt tile list, and the clamp depends on
        /// the page count.
        /// </summary>
        public void InitializeTileMode()
        {
            InitializeTileSection();
            InitializeMaxPageCount();
            CheckCurrentTilesectionPageIndex();
        }

        /// <summary>
        /// Keeps the current page inside the new page range after the tile list changes. With 0
        /// pages the first check sets the index to -1 and the second lifts it back to 0.
        /// </summary>
        private void CheckCurrentTilesectionPageIndex()
        {
            if (this.currentTileSectionPageIndex > this.MaxTileSectionPageCount - 1)
            {
                this.currentTileSectionPageIndex = this.MaxTileSectionPageCount - 1;
            }

            if (this.currentTileSectionPageIndex < 0)
            {
                this.currentTileSectionPageIndex = 0;
            }
        }

        /// <summary>
        /// Page count is the ceiling of slots/8, where the hot tile counts as one extra slot. For
        /// example, 15 tiles with hot gives 16 slots, which is 2 pages; 16 tiles with hot gives 17
        /// slots, which is 3 pages.
        /// </summary>
        public void InitializeMaxPageCount()
        {
            if (this.tileSections == null || this.tileSections.Count == 0)
            {
                MaxTileSectionPageCount = 0;
            }
            else
            {
                int itemCount = this.tileSections.Count;
                if (tileSections[0].IsHotThread)
                {
                    itemCount++;
                }

                this.MaxTileSectionPageCount = itemCount % 8 == 0 ? itemCount / 8 : itemCount / 8 + 1;
            }
        }

        /// <summary>
        /// Rebuilds the tile list from the shared sections. A null collection is replaced with an
        /// empty one, so later readers never see null.
        /// </summary>
        public void InitializeTileSection()
        {
            this.tileSections = new List<TileSection>();
            if (UserSectionHelper.Instance.UserSections == null)
            {
                UserSectionHelper.Instance.UserSections = new ObservableCollection<Section>();
            }

            if (UserSectionHelper.Instance.UserSections.Count == 0)
            {
                return;
            }

            // Only the first daily hot section becomes the hot tile. It is added before the other
            // sections so it lands at index 0, and its content loading starts straight away.
            var hotSection = UserSectionHelper.Instance.UserSections.FirstOrDefault(item => SectionHelper.IsDailyHotSection(item));
            if (hotSection != null)
            {
                this.tileSections.Add(new TileSection() { IsHotThread = true, SectionData = hotSection });
                LoadHotThread();
            }

            // Normal tiles leave out the hot section and the image and external section types.
            // SectionType is a string, so the enum values are compared as their integer text.
            List<Section> normalSectionList = UserSectionHelper.Instance.UserSections.Where(item => !SectionHelper.IsDailyHotSection(item) && item.SectionType != ((int)SectionTypeEnum.ImageSection).ToString() && item.SectionType != ((int)SectionTypeEnum.ExternalSection).ToString()).ToList();
            foreach (var normalSection in normalSectionList)
            {
                this.tileSections.Add(new TileSection() { IsHotThread = false, SectionData = normalSection });
            }
        }

        public bool CanGoPrev()
        {
            if (this.currentTileSectionPageIndex <= 0)
            {
                return false;
            }

            return true;
        }

        public bool CanGoNext()
        {
            if (MaxTileSectionPageCount == 0 || this.currentTileSectionPageIndex >= this.MaxTileSectionPageCount - 1)
            {
                return false;
            }

            return true;
        }

        public int GetCurrentTileSectionPageIndex()
        {
            return this.currentTileSectionPageIndex;
        }

        /// <summary>
        /// Neither step method checks bounds. Callers are expected to test CanGoPrev/CanGoNext
        /// first; an out-of-range index only makes GetTileSectionFromPageIndex return an empty
        /// list.
        /// </summary>
        public void DecreaseCurrentTileSectionPageIndex()
        {
            this.currentTileSectionPageIndex--;
        }

        public void IncreaseCurrentTileSectionPageIndex()
        {
            this.currentTileSectionPageIndex++;
        }

        #endregion

        #region 最热内容（磁贴）

        /// <summary>
        /// Shared guard for LoadHotThread and UpdateHotThread, so that only one local or network
        /// hot-thread load runs at a time.
        /// </summary>
        private bool isLoadingHotThead = false;

        /// <summary>
        /// Clears the cached status so that LoadHotThread's "already loaded" guard lets a fresh
        /// load through.
        /// </summary>
        public void ReLoadHotThread()
        {
            if (!isTileModeAndHasHotSection())
            {
                return;
            }

            tileSections[0].HotStatus = null;
            LoadHotThread();
        }

        /// <summary>
        /// Reads the locally saved hot thread first. A network refresh follows when nothing was
        /// stored, or when the last network refresh is at least 30 minutes old.
        /// </summary>
        public void LoadHotThread()
        {
            if (!isTileModeAndHasHotSection())
            {
                return;
            }

            if (isLoadingHotThead || tileSections[0].HotStatus != null)
            {
                return;
            }

            isLoadingHotThead = true;
            GetHotThreadLocalTask ht = new GetHotThreadLocalTask();
            ht.Completed += (sender, e) =>
            {
                // Tile mode or the hot tile may have gone away while the local read ran, so index
                // 0 is checked again before it is written.
                if (!isTileModeAndHasHotSection())
                {
                    return;
                }

                bool isNeedUpdate = true;
                if (e.Result != null)
                {
                    tileSections[0].HotStatus = e.Result;

                    // 1000 × 10000 × 30 × 60 ticks = 18,000,000,000 ticks = 30 minutes (10,000
                    // ticks per millisecond). The default is "now minus 30 minutes", so a missing
                    // stored time counts as already stale and keeps isNeedUpdate true.
                    long lastUpdate = PersistData.GetValueOrDefault<long>("LastUpdateHotThreadTime", DateTime.Now.Ticks - 1000L * 10000 * 30 * 60);
                    if ((DateTime.Now.Ticks - lastUpdate) < 1000L * 10000 * 30 * 60)
                    {
                        isNeedUpdate = false;
                    }
                }

                // The flag is cleared before UpdateHotThread is called, because that method
                // returns at once while the flag is set.
                isLoadingHotThead = false;
                if (isNeedUpdate)
                {
                    UpdateHotThread();
                }
            };
            ht.Execute();
        }

        /// <summary>
        /// Fetches the hot thread over HTTP, sending the account ID when logged on.
        /// </summary>
        private void UpdateHotThread()
        {
            if (isLoadingHotThead)
            {
                return;
            }

            isLoadingHotThead = true;
            GetHotTheadBundle bundle = new GetHotTheadBundle();
            if (App.Settings.IsLoggedOn)
            {
                bundle.CydaLinAccount = App.Settings.Account.ID;
            }

            GetHotThreadHttpTask getHotThreadTask = new GetHotThreadHttpTask(bundle);
            getHotThreadTask.Completed += (sender, e) =>
            {
                // The refresh time is stamped on every completed request, even when it returns
                // nothing, so empty answers also hold off the next refresh for 30 minutes.
                PersistData.AddOrUpdateValue("LastUpdateHotThreadTime", DateTime.Now.Ticks);

                if (e.Result != null && e.Result.Count > 0)
                {
                    if (isTileModeAndHasHotSection())
                    {
                        // The tile and local store are replaced only when the first result's Time
                        // differs from the cached one, which avoids rewriting an unchanged item.
                        if (tileSections[0].HotStatus == null || tileSections[0].HotStatus.Time != e.Result[0].Time)
                        {
                            tileSections[0].HotStatus = e.Result[0];

                            SaveHotThreadLocalTask st = new SaveHotThreadLocalTask(e.Result[0]);
                            st.Execute();
                        }
                    }
                }

                isLoadingHotThead = false;
            };
            // A failure clears only the busy flag. The refresh time is not stamped, so the next
            // LoadHotThread tries the network again.
            getHotThreadTask.Faulted += (sender, e) =>
            {
                isLoadingHotThead = false;
            };
            getHotThreadTask.Execute();
        }

        /// <summary>
        /// True only in tile mode with a built tile list whose first entry is the hot tile. Every
        /// access to tileSections[0].HotStatus is gated on this.
        /// </summary>
        private bool isTileModeAndHasHotSection()
        {
            return !IsListModeSection && this.tileSections != null && this.tileSections.Count > 0 && this.tileSections[0].IsHotThread;
        }
        #endregion

        #region 管理订阅

        /// <summary>
        /// Always returns all 27 groups in key order, including empty ones. Each section goes into
        /// the group named by the result of ChineseHelper.GetChineseSpelling for its title.
        /// </summary>
        public List<SectionGroup> GetUserSectionGroups()
        {
            Dictionary<string, SectionGroup> sectionDict = new Dictionary<string, SectionGroup>();
            List<SectionGroup> sectionGroupList = new List<SectionGroup>();

            foreach (char key in keys)
            {
                SectionGroup sectionGroup = new SectionGroup(key.ToString());
                sectionGroupList.Add(sectionGroup);
                sectionDict.Add(key.ToString(), sectionGroup);
            }

            if (UserSectionHelper.Instance.UserSections != null)
            {
                foreach (var section in UserSectionHelper.Instance.UserSections)
                {
                    string key = ChineseHelper.GetChineseSpelling(section.Title).ToString();
                    sectionDict[key].Add(section);
                }
            }

            return sectionGroupList;
        }

        public bool IsNeedInitializeSection;

        private bool isLoadingSection = false;

        /// <summary>
        /// Loads the saved sections once. It does nothing while a load is running or after the
        /// shared collection has been set, even to an empty one.
        /// </summary>
        public void LoadSections()
        {
            if (isLoadingSection)
            {
                return;
            }

            if (UserSectionHelper.Instance.UserSections != null)
            {
                return;
            }

            isLoadingSection = true;
            GetUserSectionLocalTask gst = new GetUserSectionLocalTask();
            gst.Completed += (sender, e) =>
            {
                if (e.Result != null && e.Result.Count > 0)
                {
                    // Saved sections are kept and passed to SectionUpdateOf3_1_0_Version. An empty
                    // or null result becomes an empty collection, so the "already loaded" check
                    // stops any reload.
                    UserSectionHelper.Instance.UserSections = e.Result;
                    UserSectionHelper.Instance.SectionUpdateOf3_1_0_Version();
                }
                else
                {
                    UserSectionHelper.Instance.UserSections = new ObservableCollection<Section>();
                }

                // Runs once per app entry, on the first load after entering: a SyncPlan sync, then
                // the periodic agent when tiles are enabled or the app provides the lock screen.
                if (App.IsEnterApp)
                {
                    App.IsEnterApp = false;

                    UserSectionHelper.Instance.SyncUserSection(SectionSyncType.SyncPlan, true);

                    bool isProvidedByCurrentApplication = Windows.Phone.System.UserProfile.LockScreenManager.IsProvidedByCurrentApplication;
                    if (App.Settings.Download.IsEnableTile || isProvidedByCurrentApplication)
                    {
                        PeriodicTaskHelper.StartPeriodicAgent(PeriodicTaskHelper.CherryLiveTileTask);
                    }
                }

                isLoadingSection = false;
            };
            gst.Faulted += (sender, e) =>
            {
                // A failed read still sets an empty collection and clears the busy flag, so
                // dependent code sees a non-null list.
                UserSectionHelper.Instance.UserSections = new ObservableCollection<Section>();
                isLoadingSection = false;
            };
            gst.Execute();
        }

        public void InitializeSections()
        {

        }

        #endregion

        #region 频道管理--相关命令

        private DelegateCommand<Section> sectionSelectCommand;
        public DelegateCommand<Section> SectionSelectCommand
        {
            get
            {
                // Routes by section. Type "32" opens topic details and type "34" opens the app
                // recommend page without setting the current section. Sections with sub-sections
                // open the group page. Any other section records a visit with the current
                // timestamp and opens the image or normal section page.
                return sectionSelectCommand ?? (sectionSelectCommand = new DelegateCommand<Section>((Section section) =>
                {
                    if (section.SectionType == "32")
                    {
                        App.Session.CurrentSection = section;
                        NavigationService.Navigate(new Uri(string.Format("/TopicDetailsPage.xaml"), UriKind.Relative));
                    }
                    else if (section.SectionType == "34")
                    {
                        NavigationService.Navigate(new Uri("/AppRecommendPage.xaml", UriKind.Relative));
                    }
                    else
                    {
                        if (section.SubSections != null)
                        {
                            App.Session.CurrentSection = section;
                            NavigationService.Navigate(new Uri("/SectionGroupPage.xaml", UriKind.Relative));
                        }
                        else
                        {
                            App.Session.CurrentSection = section;
                            App.Behavior.AddSectionBehavior(section.SectionID, section.SectionType, TimeHelper.DateTimeToTimeStamp(DateTime.Now).ToString());

                            if (SectionHelper.IsImageSection(section))
                            {
                                NavigationService.Navigate(new Uri(string.Format("/SectionImagePage.xaml"), UriKind.Relative));
                            }
                            else
                            {
                                NavigationService.Navigate(new Uri(string.Format("/SectionPage.xaml"), UriKind.Relative));
                            }
                        }
                    }
                }));
            }
        }

        private DelegateCommand<Section> pinToStartCommand;
        public DelegateCommand<Section> PinToStartCommand
        {
            get
            {
                return pinToStartCommand ?? (pinToStartCommand = new DelegateCommand<Section>((Section p) =>
                {
                    LiveTileUtils.PinToStart(p);
                }));
            }
        }

        private DelegateCommand<Section> moveToFirstCommand;
        public DelegateCommand<Section> MoveToFirstCommand
        {
            get
            {
                // Ignores the daily hot section and a section that is already first. Otherwise it
                // moves the section to index 0, saves locally, then syncs the change.
                return moveToFirstCommand ?? (moveToFirstCommand = new DelegateCommand<Section>((Section p) =>
                {
                    if (SectionHelper.IsDailyHotSection(p) || UserSectionHelper.Instance.UserSections.IndexOf(p) == 0)
                    {
                        return;
                    }

                    UserSectionHelper.Instance.UserSections.Remove(p);
                    UserSectionHelper.Instance.UserSections.Insert(0, p);

                    UserSectionHelper.Instance.PersistUserSection();
                    UserSectionHelper.Instance.SyncUserSection(SectionSyncType.SectionModified, true);
                }));
            }
        }

        private DelegateCommand<Section> deleteCommand;
        public DelegateCommand<Section> DeleteCommand
        {
            get
            {
                // Passes the section to SetUserSection, then persists and syncs the same way
                // MoveToFirstCommand does.
                return deleteCommand ?? (deleteCommand = new DelegateCommand<Section>((Section p) =>
                {
                    UserSectionHelper.Instance.SetUserSection(p);
                    UserSectionHelper.Instance.PersistUserSection();
                    UserSectionHelper.Instance.SyncUserSection(SectionSyncType.SectionModified, true);
                }));
            }
        }

        #endregion

        public void GotoFacorite()
        {
            StatisticsContext.LogEvent(StatisticsContext.EventHomeGotoFavorites);

            NavigationService.Navigate(new Uri("/FavoritesPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Blocks offline download when there is no network, with a message, before logging the
        /// statistics event or navigating.
        /// </summary>
        public void GotoOffLineDownLoad()
        {
            if (!PhoneInfoHelper.IsNetworkAvailable())
            {
                MessageBox.Show("当前没有网络连接，无法进行离线下载，请检查网络后重试");
                return;
            }

            StatisticsContext.LogEvent(StatisticsContext.EventOtherOnOfflineDownload);

            NavigationService.Navigate(new Uri("/DownloadPage.xaml", UriKind.Relative));
        }

        public void GotoSettings()
        {
            StatisticsContext.LogEvent(StatisticsContext.EventHomepageOnSettingClick);

            NavigationService.Navigate(new Uri("/SettingsPage.xaml", UriKind.Relative));
        }

        public SwitchModel CurrentSwitchModel { get; set; }
        public bool IsJustLogined { get; set; }
    }
}
