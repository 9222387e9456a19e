/*
 * Shows download progress bound to the download view model and drives the shared App.Downloader.
 * The first time the page loads, it applies the idle-detection choice from the lock-screen setting
 * and starts the downloader if it is not already running. The app bar has buttons to open the
 * download list, open download settings and start or cancel a download. The start/cancel button is
 * rebuilt by UpdateDownLoadButton whenever the running state may have changed, including when the
 * downloader raises DownLoaded. That handler is removed when the page leaves the back stack,
 * because the downloader outlives the page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Phone.Core;
namespace CydaLin.Cherry.Phone
{
    public partial class DownloadPage : PhoneApplicationPage
    {
        /// <summary>
        /// Loaded fires each time the page is shown again, so this flag limits the automatic start
        /// to one per page instance.
        /// </summary>
        bool isInitialized;

        public DownloadPage()
        {
            InitializeComponent();
            Loaded += DownloadPage_Loaded;
            App.Downloader.DownLoaded += new EventHandler(Downloader_DownLoaded);
            this.DataContext = ViewModelLocator.Instance.DownloadVM;
            MaskPanel.DataContext = App.Settings;
        }

        void DownloadPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (!isInitialized)
            {
                isInitialized = true;
                if (!App.Downloader.Data.IsRuning)
                {
                    // Idle detection is passed the opposite of IsLockScreenDownLoad, so it is
                    // turned off when downloading on the lock screen is enabled.
                    if (App.Settings.Download.IsLockScreenDownLoad)
                        App.Downloader.ChangeIdleDetection(false);
                    else App.Downloader.ChangeIdleDetection(true);
                    App.Downloader.Start();
                }
            }
            InitAppBar();

        }

        #region Downloader
        void Downloader_DownLoaded(object sender, EventArgs e)
        {
            UpdateDownLoadButton();
        }
        #endregion

        #region Command
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Initialize runs on every navigation here, before any Loaded handler, so the data the
            // button state reads is prepared first.
            App.Downloader.Initialize();
            StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);
        }
        protected override void OnRemovedFromJournal(System.Windows.Navigation.JournalEntryRemovedEventArgs e)
        {
            DataContext = null;
            MaskPanel.DataContext = null;
            App.Downloader.DownLoaded -= Downloader_DownLoaded;
            base.OnRemovedFromJournal(e);
        }
        ApplicationBarIconButton listButton;
        ApplicationBarIconButton settingsButton;
        ApplicationBarIconButton downLoadButton;
        private void InitAppBar()
        {
            if (ApplicationBar == null)
            {
                // The bar is built once per page. Later loads take the branches below, which only
                // update whether the existing download button is enabled.
                ApplicationBar = new ApplicationBar
                {
                    Mode = ApplicationBarMode.Default
                };

                listButton = new ApplicationBarIconButton(new Uri("/Assets/Images/appbar.list.rest.png", UriKind.Relative));
                listButton.Text = "下载列表";
                listButton.Click += (sender, e) =>
                {
                    NavigationService.Navigate(new Uri("/OfflineSectionPage.xaml", UriKind.Relative));
                };


                settingsButton = new ApplicationBarIconButton(new Uri("/Assets/Images/appbar.feature.settings.rest.png", UriKind.Relative));
                settingsButton.Text = "下载设置";
                settingsButton.Click += (sender, e) =>
                {
                    NavigationService.Navigate(new Uri("/SettingsPage.xaml?index=1", UriKind.Relative));
                };

                ApplicationBar.Buttons.Add(listButton);
                ApplicationBar.Buttons.Add(settingsButton);
                // The start/cancel button is added after the list and settings buttons, so it
                // always sits last on the bar.
                UpdateDownLoadButton();
				ApplicationBar.Opacity = 0.8;
				ApplicationBar.BackgroundColor = Color.FromArgb(0xcc, 0x00, 0x00, 0x00);
            }
            else if (App.Downloader.Data.MaxValue == 0)
            {
                downLoadButton.IsEnabled = false;
            }
            else
            {
                downLoadButton.IsEnabled = true;

            }
            ApplicationBar.ForegroundColor = Color.FromArgb(0xff, (byte)(0xff - App.Settings.Basic.Luminance), (byte)(0xff - App.Settings.Basic.Luminance), (byte)(0xff - App.Settings.Basic.Luminance));

        }

        void downLoadButton_Click(object sender, EventArgs e)
        {
            if (App.Downloader.Data.IsRuning)
            {
                // The button is disabled at once, but UpdateDownLoadButton below replaces it with
                // a new button anyway.
                downLoadButton.IsEnabled = false;
                App.Downloader.Cancel();
                // Initialize is called again after Cancel, so the next Start begins from
                // reinitialized data.
                App.Downloader.Initialize();
            }
            else
            {
                if (App.Settings.Download.IsLockScreenDownLoad)
                    App.Downloader.ChangeIdleDetection(false);
                else App.Downloader.ChangeIdleDetection(true);
                downLoadButton.IsEnabled = false;
                App.Downloader.Initialize();
                App.Downloader.Start();
            }
            UpdateDownLoadButton();
        }
        /// <summary>
        /// Rather than changing the icon and text, this method replaces the button each time. For
        /// example, when a download is running it adds a button labelled for cancelling with the
        /// cancel icon, enabled only if MaxValue is nonzero. Because each button is new, exactly
        /// one Click handler is attached to it. Calls made before the app bar exists do nothing.
        /// </summary>
        void UpdateDownLoadButton()
        {
            if (ApplicationBar == null)
                return;
            // The previous button is removed first so the bar never holds two download buttons.
            ApplicationBar.Buttons.Remove(downLoadButton);
            if (App.Downloader.Data.IsRuning)
                downLoadButton = new ApplicationBarIconButton(new Uri("/Assets/Images/appbar.cancel.rest.png", UriKind.Relative)) { Text = "取消下载" };
            else
                downLoadButton = new ApplicationBarIconButton(new Uri("/Assets/Images/appbar.check.rest.png", UriKind.Relative)) { Text = "开始下载" };
            if (App.Downloader.Data.MaxValue == 0)
            {
                downLoadButton.IsEnabled = false;
            }
            else
            {
                downLoadButton.IsEnabled = true;

            }
            downLoadButton.Click += new EventHandler(downLoadButton_Click);
            ApplicationBar.Buttons.Add(downLoadButton);
        }


        ~DownloadPage()
        {
        }
        #endregion
    }
}
