/*
 * A hub page whose three pivot tabs each load their own content from the shared SectionCenterVM
 * when that tab is loaded. Three buttons open the reader import, search and custom-source pages.
 * Leaving the page persists the user's sections. Deactivation also stops the view model's timer
 * polling, while the back key also syncs the sections. When the page drops out of the back stack
 * it unhooks its Deactivated handler and resets the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Service.LocalTasks;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Phone.Core;

namespace CydaLin.Cherry.Phone
{
    public partial class SectionCenterPage : PhoneApplicationPage
    {
        public SectionCenterPage()
        {
            InitializeComponent();
            // This subscribes to the app-wide Deactivated event. The matching removal in
            // OnRemovedFromJournal stops the service from keeping this page alive once it leaves
            // the back stack.
            PhoneApplicationService.Current.Deactivated += new EventHandler<DeactivatedEventArgs>(Current_Deactivated);
        }

        void Current_Deactivated(object sender, DeactivatedEventArgs e)
        {
            // Sections are saved locally before polling is stopped. This runs on every
            // deactivation, even while another page is on top of this one.
            UserSectionHelper.Instance.PersistUserSection();
            ViewModelLocator.Instance.SectionCenterVM.StopTimerPolling();
        }
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Initialize runs on every navigation to the page, including returns from the pages
            // opened by the buttons below.
            ViewModelLocator.Instance.SectionCenterVM.Initialize();
            base.OnNavigatedTo(e);
        }
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {            
            UserSectionHelper.Instance.PersistUserSection();
            // The back key saves locally first and then syncs with SectionModified, the same pair
            // of calls SectionPage makes when a section is followed.
            UserSectionHelper.Instance.SyncUserSection(SectionSyncType.SectionModified, true);
            base.OnBackKeyPress(e);
        }
        protected override void OnRemovedFromJournal(JournalEntryRemovedEventArgs e)
        {
            PhoneApplicationService.Current.Deactivated -= new EventHandler<DeactivatedEventArgs>(Current_Deactivated);
            ViewModelLocator.Instance.SectionCenterVM.Reset();
            base.OnRemovedFromJournal(e);
        }
        /// <summary>
        /// 从阅读器导入
        /// </summary>
        private void btnImportFromReader_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/ReaderClassifyPage.xaml", UriKind.Relative));
        }
        /// <summary>
        /// 搜索订阅
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/SectionSearchPage.xaml", UriKind.Relative));
        }

        #region 添加自定义订阅源
        /// <summary>
        /// 添加自定义订阅源
        /// </summary>
        private void btnCustomAdd_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/CustomSectionPage.xaml", UriKind.Relative));
        }
        #endregion

        private void pivotSection_LoadedPivotItem(object sender, PivotItemEventArgs e)
        {
            /*
            1：推荐页
            2：排行页
            3：分类页
            */
            switch (pivotSection.SelectedIndex)
            {
                case 0:
                    {
                        ViewModelLocator.Instance.SectionCenterVM.LoadSectionRecommend();
                    }
                    break;
                case 1:
                    {
                        ViewModelLocator.Instance.SectionCenterVM.LoadSectionRank();
                    }
                    break;
                case 2:
                    {
                        ViewModelLocator.Instance.SectionCenterVM.LoadSectionClassify();
                    }
                    break;
            }
        }
        ~SectionCenterPage()
        {
            
        }
    }
}
