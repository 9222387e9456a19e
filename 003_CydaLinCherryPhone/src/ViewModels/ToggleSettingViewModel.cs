/*
 * Binds one on/off option on a settings screen to a flag in App.Settings, with SettingType
 * choosing which flag. Initialize loads the stored flag and the caption text into the view model.
 * Every write to IsEnabled, including the one Initialize makes, goes through Set back into
 * App.Settings before the change notification is raised. SettingType must be assigned before
 * Initialize or any IsEnabled write, because both switch on it. A type missing from a switch
 * leaves the state unchanged.
 */
using Windows.Phone.System.UserProfile;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Phone.Helper;

namespace CydaLin.Cherry.Phone.ViewModels
{
    public class ToggleSettingViewModel : ViewModelBase<ToggleSettingViewModel>
    {
        private string settingTip;
        /// <summary>
        /// 设置项内容
        /// </summary>
        public string SettingTip
        {
            get
            {
                return settingTip;
            }
            set
            {
                settingTip = value;
                OnPropertyChanged(m => m.SettingTip);
            }
        }

        private bool isEnabled;
        /// <summary>
        /// 　设置项状态
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
                // Set runs before the notification, so the stored setting already matches when
                // bound listeners react. It also runs while Initialize loads the value, so loading
                // the LiveTile flag starts or removes the periodic agent again.
                Set();
                OnPropertyChanged(m => m.IsEnabled);
            }
        }

        /// <summary>
        /// 设置项类型
        /// </summary>
        public ToggleSettingType SettingType;

        /// <summary>
        /// The cast picks the base constructor overload that takes an INavigationService, so this
        /// view model gets no navigation service.
        /// </summary>
        public ToggleSettingViewModel()
            : base((INavigationService)null)
        {
        }

        /// <summary>
        /// 初始化设置项
        /// </summary>
        public void Initialize()
        {
            // Assigning IsEnabled here calls Set, which writes the same value back. For example, a
            // stored TextMode value of true is read and then stored as true again, leaving the
            // setting unchanged.
            switch (SettingType)
            {
                    case ToggleSettingType.TextMode:
                        IsEnabled = App.Settings.Basic.IsEnableTextMode;
                        SettingTip = "纯文字模式阅读";
                        break;
                    case ToggleSettingType.LiveTile:
                        IsEnabled = App.Settings.Download.IsEnableTile;
                        SettingTip = "桌面磁贴更新";
                        break;
                    case ToggleSettingType.OfflineWifiSetting:
                        IsEnabled = App.Settings.Download.IsWifiOnly;
                        SettingTip = "仅在WIFI环境下离线下载";
                        break;
                    case ToggleSettingType.OfflineImageSetting:
                        IsEnabled = App.Settings.Download.IsDownloadImage;
                        SettingTip = "离线下载图片";
                        break;
                    case ToggleSettingType.LockScreenSetting:
                        IsEnabled = App.Settings.Download.IsLockScreenDownLoad;
                        SettingTip = "锁屏后保持离线下载";
                        break;
                    case ToggleSettingType.DoubleTapBack:
                        IsEnabled = App.Settings.Basic.IsEnableDoubleTap;
                        SettingTip = "正文页双击返回";
                        break;
                    case ToggleSettingType.FullTextSetting:
                        IsEnabled = App.Settings.Download.IsEnableFullText;
                        SettingTip = "正文预加载";
                        break;
            }
        }

        /// <summary>
        /// 设置选项生效/失效
        /// </summary>
        private void Set()
        {
            // Copies the current IsEnabled into the App.Settings flag for SettingType. Of all the
            // cases, only LiveTile does more than store the value.
            switch (SettingType)
            {
                case ToggleSettingType.TextMode:
                        App.Settings.Basic.IsEnableTextMode = IsEnabled;
                        break;
                case ToggleSettingType.LiveTile:
                        App.Settings.Download.IsEnableTile = IsEnabled;
                        // Turning tiles on starts the periodic agent named by CherryLiveTileTask.
                        if (IsEnabled)
                            PeriodicTaskHelper.StartPeriodicAgent(PeriodicTaskHelper.CherryLiveTileTask);
                        else
                        {
                            // The agent stays registered while this app provides the lock screen.
                            // Turning tiles off removes it only when the app is not the
                            // lock-screen provider.
                            if (!LockScreenManager.IsProvidedByCurrentApplication)
                                PeriodicTaskHelper.RemoveAgent(PeriodicTaskHelper.CherryLiveTileTask);
                        }
                        break;
                case ToggleSettingType.OfflineWifiSetting:
                        App.Settings.Download.IsWifiOnly = IsEnabled;
                        break;
                case ToggleSettingType.OfflineImageSetting:
                        App.Settings.Download.IsDownloadImage = IsEnabled;
                        break;
                case ToggleSettingType.LockScreenSetting:
                        App.Settings.Download.IsLockScreenDownLoad = IsEnabled;
                    break;
                case ToggleSettingType.DoubleTapBack:
                        App.Settings.Basic.IsEnableDoubleTap = IsEnabled;
                        break;
                case ToggleSettingType.FullTextSetting:
                        App.Settings.Download.IsEnableFullText = IsEnabled;
                        break;
            }
        }
    }
}
