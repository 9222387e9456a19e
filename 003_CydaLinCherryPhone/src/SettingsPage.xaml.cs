/*
 * Code-behind for a pivot-based settings page whose data context is the shared settings view model
 * from ViewModelLocator. Taps on setting rows either call that view model, or set
 * ToggleSettingVM.SettingType and navigate to ToggleSettingPage, which initializes from that
 * shared view model when it is navigated to. On first navigation the page restores a tombstoned
 * pivot index and theme flag, or reads an index from the query string, and can narrow the pivot to
 * a single item. The back key persists App.Settings and, once a theme has been set, goes to
 * MainPage instead of going back.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service.Settings;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Framework.Phone;

namespace CydaLin.Cherry.Phone
{
    public partial class SettingsPage: PhoneApplicationPage
    {
        #region Constructors

        /// <summary>
        /// Guards the one-time setup in OnNavigatedTo, so coming back to this page from a child
        /// page does not reload the index or prune the pivot again.
        /// </summary>
        bool isInitialized;

        public SettingsPage()
        {
            InitializeComponent();

            // PhoneApplicationService.Current is application-wide, so this subscription keeps the
            // page referenced until OnRemovedFromJournal detaches it.
            PhoneApplicationService.Current.Deactivated += new EventHandler<DeactivatedEventArgs>(this.Current_Deactivated);

            this.DataContext = ViewModelLocator.Instance.SettingsVM;
        }

        ~SettingsPage()
        {
        }

        /// <summary>
        /// Writes the pivot index and theme flag to tombstone storage on deactivation, under the
        /// same keys that OnNavigatedTo reads back.
        /// </summary>
        private void Current_Deactivated(object sender, DeactivatedEventArgs e)
        {
            Framework.Phone.Tombstoning.Save("SettingIndex", this.SettingIndex);
            Framework.Phone.Tombstoning.Save("IsThemeSeted", ThemeHelper.IsThemeSeted);
        }
        protected override void OnRemovedFromJournal(JournalEntryRemovedEventArgs e)
        {
            // A new delegate for the same instance method compares equal, so this removes the
            // handler added in the constructor.
            PhoneApplicationService.Current.Deactivated -= new EventHandler<DeactivatedEventArgs>(this.Current_Deactivated);
            base.OnRemovedFromJournal(e);
        }
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if (!this.isInitialized)
            {
                this.isInitialized = true;
                if (!ThemeHelper.IsThemeSeted)
                {
                    ThemeHelper.IsThemeSeted = Framework.Phone.Tombstoning.Load<bool>("IsThemeSeted", false);
                }
                // A tombstoned index takes precedence; the query string is read only when nothing
                // was saved and the default -1 comes back.
                SettingIndex = Framework.Phone.Tombstoning.Load<int>("SettingIndex", -1);
                if (SettingIndex == -1 && NavigationContext.QueryString.Keys.Contains("index"))
                {
                    // If parsing fails, TryParse writes 0 into SettingIndex, which the check below
                    // treats like no index, so every pivot item stays.
                    int.TryParse(NavigationContext.QueryString["index"], out SettingIndex);
                }
                // Only indexes above 0 prune the pivot: with index=2 the third item is kept and
                // all others are removed, while 0 keeps the full set with the first item showing.
                if (this.SettingIndex > 0)
                {
                    PivotItem pi = this.pivotRoot.Items[this.SettingIndex] as PivotItem;
                    this.pivotRoot.Items.Clear();
                    this.pivotRoot.Items.Add(pi);
                }
            }

            // Unlike the guarded block above, this runs on every arrival, including returns from
            // child pages.
            ViewModelLocator.Instance.SettingsVM.InitializeView();
            CydaLin.Cherry.Phone.Core.StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// Index of the pivot item to show alone; -1 means none was given.
        /// </summary>
        private int SettingIndex = -1;

        /// <summary>
        /// App.Settings is persisted on every back press. When ThemeHelper reports a theme was set,
        /// the back navigation is cancelled and MainPage is navigated to forward instead.
        /// </summary>
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            App.Settings.Persist();
            if (ThemeHelper.IsThemeSeted)
            {
                this.NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
                e.Cancel = true;
                return;
            }
            base.OnBackKeyPress(e);
        }

        private void btnRate_Click(object sender, RoutedEventArgs e)
        {
            ViewModelLocator.Instance.SettingsVM.GotoRate();
        }

        private void btnFeedBack_Click(object sender, RoutedEventArgs e)
        {
            ViewModelLocator.Instance.SettingsVM.GotoFeedBack();
        }

        private void spLuminance_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            CydaLin.Cherry.Phone.Core.StatisticsContext.LogEvent(CydaLin.Cherry.Phone.Core.StatisticsContext.EventDetailsOnLuminanceSet);
            this.NavigationService.Navigate(new Uri("/LuminanceSetPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Each toggle row follows this pattern: the setting type must be assigned before
        /// navigating, because ToggleSettingPage calls ToggleSettingVM.Initialize in its
        /// OnNavigatedTo and reads the shared view model as it is at that moment.
        /// </summary>
        private void spTextMode_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ViewModelLocator.Instance.ToggleSettingVM.SettingType = ToggleSettingType.TextMode;
            this.NavigationService.Navigate(new Uri("/ToggleSettingPage.xaml", UriKind.Relative));
        }

        private void spClearCache_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (MessageBox.Show("你确认要清除本地所有文章及图片缓存吗？", "确认提示", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // Runs only on OK: after the cache is cleared, the cover view model is reset, the
                // hot thread list reloaded and the event logged.
                App.Settings.ClearCache();

                ViewModelLocator.Instance.CoverVM.Reset();
                ViewModelLocator.Instance.MainVM.ReLoadHotThread();
                CydaLin.Cherry.Phone.Core.StatisticsContext.LogEvent(CydaLin.Cherry.Phone.Core.StatisticsContext.EventOtherOnCacheClear);
            }
        }

        private void spLiveTile_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ViewModelLocator.Instance.ToggleSettingVM.SettingType = ToggleSettingType.LiveTile;
            this.NavigationService.Navigate(new Uri("/ToggleSettingPage.xaml", UriKind.Relative));
        }

        private void btnDoubleTap_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ViewModelLocator.Instance.ToggleSettingVM.SettingType = ToggleSettingType.DoubleTapBack;
            this.NavigationService.Navigate(new Uri("/ToggleSettingPage.xaml", UriKind.Relative));
        }
        private void spWifiSetting_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ViewModelLocator.Instance.ToggleSettingVM.SettingType = ToggleSettingType.OfflineWifiSetting;
            this.NavigationService.Navigate(new Uri("/ToggleSettingPage.xaml", UriKind.Relative));
        }
        private void spOfflineImageSetting_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ViewModelLocator.Instance.ToggleSettingVM.SettingType = ToggleSettingType.OfflineImageSetting;
            this.NavigationService.Navigate(new Uri("/ToggleSettingPage.xaml", UriKind.Relative));
        }

        private void spLockScreenSetting_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ViewModelLocator.Instance.ToggleSettingVM.SettingType = ToggleSettingType.LockScreenSetting;
            this.NavigationService.Navigate(new Uri("/ToggleSettingPage.xaml", UriKind.Relative));
        }

        private void lpSkin_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores a cleared selection and a pick equal to the stored Basic.Skin, so only a
            // real change switches the theme.
            if (this.lpSkin.SelectedIndex == -1)
                return;

            if (this.lpSkin.SelectedIndex == App.Settings.Basic.Skin)
                return;

            // The picker is disabled and the busy indicator shown while dark mode is toggled and
            // the theme applied; BeginInvoke queues the re-enable on the dispatcher, so it runs
            // after this handler has returned.
            this.lpSkin.IsEnabled = false;
            GlobalIndicator.Instance.StartBusy("", true);

            ThemeHelper.SwitchDarkMode();
            ThemeHelper.SetTheme();

            this.Dispatcher.BeginInvoke(() =>
            {
                this.lpSkin.IsEnabled = true;
                GlobalIndicator.Instance.StopBusy();
            });
        }

        private void btnFullTextSetting_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ViewModelLocator.Instance.ToggleSettingVM.SettingType = ToggleSettingType.FullTextSetting;
            this.NavigationService.Navigate(new Uri("/ToggleSettingPage.xaml", UriKind.Relative));
        }




        private void btnLockScreenImage_Click(object sender, RoutedEventArgs e)
        {
            ViewModelLocator.Instance.SettingsVM.ScreenSet();
        }

        /// <summary>
        /// Taps act as commands: the selection is reset to -1 at the end so the same account can be
        /// tapped again.
        /// </summary>
        private void lbAccountsManage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (lbAccountsManage.SelectedIndex == -1)
            {
                return;
            }


            ThirdPartyBindItem item = lbAccountsManage.SelectedItem as ThirdPartyBindItem;

            if (item != null)
            {

                // Opens the bind page when the CydaLin account is not logged on, when another
                // account type is not bound, or for RenRen whether bound or not; a logged-on
                // CydaLin account or a bound non-RenRen account does nothing.
                if (((item.AccountType == ThirdPartyBindType.CydaLin) && !App.Settings.IsLoggedOn) || ((item.AccountType != ThirdPartyBindType.CydaLin) && (!item.IsBind() || item.AccountType == ThirdPartyBindType.RenRen)))
                {
                    string pagePath = App.Settings.GetBindUrl(item.AccountType);
                    this.NavigationService.Navigate(new Uri(pagePath, UriKind.Relative));

                }



            }

            lbAccountsManage.SelectedIndex = -1;

        }

        #endregion
    }
}
