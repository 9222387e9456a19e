/*
 * Page where the user picks sections for offline use. It binds to the shared OfflineSectionVM and
 * reinitialises it on every arrival. Each list tap becomes a SetOfflineSection call, and the
 * user's sections are persisted through UserSectionHelper whenever the page is left.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Phone.Models;
using Microsoft.Xna.Framework.Media;
using CydaLin.Cherry.Service.Settings;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone.Core;

namespace CydaLin.Cherry.Phone
{
    public partial class OfflineSectionPage : PhoneApplicationPage
    {
        public OfflineSectionPage()
        {
            InitializeComponent();
            MaskPanel.DataContext = App.Settings;
            this.DataContext = ViewModelLocator.Instance.OfflineSectionVM;
        }

        /// <summary>
        /// 页面从历史导航堆栈中被移除时
        /// </summary>
        protected override void OnRemovedFromJournal(System.Windows.Navigation.JournalEntryRemovedEventArgs e)
        {
            // Clearing both data contexts drops the page's hold on the shared settings and view
            // model once the page can no longer be returned to.
            MaskPanel.DataContext = null;
            this.DataContext = null;
            base.OnRemovedFromJournal(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // The user's sections are persisted on every departure, so offline choices made here
            // are saved even when the user only navigates forward.
            UserSectionHelper.Instance.PersistUserSection();
            base.OnNavigatedFrom(e);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            ViewModelLocator.Instance.OfflineSectionVM.Initialize();
            StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);
        }

        private void LbSections_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (LbSections.SelectedIndex != -1)
            {
                Section sec = LbSections.SelectedItem as Section;
                UserSectionHelper.Instance.SetOfflineSection(sec);
            }
            // Resetting to -1 lets the same item be tapped again. The reset raises
            // SelectionChanged once more, and the -1 check above makes that second call do
            // nothing.
            LbSections.SelectedIndex = -1;
        }

        ~OfflineSectionPage()
        {
        }
    }
}
