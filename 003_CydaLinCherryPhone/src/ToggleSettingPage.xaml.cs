/*
 * Code-behind for the one page that edits whichever toggle setting ToggleSettingVM.SettingType
 * names; the mask panel binds to App.Settings and the rest of the page to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service.Settings;
using CydaLin.Cherry.Phone.Core;

namespace CydaLin.Cherry.Phone
{
    public partial class ToggleSettingPage : PhoneApplicationPage
    {

        public ToggleSettingPage()
        {
            InitializeComponent();
            this.MaskPanel.DataContext = App.Settings;
            this.DataContext = ViewModelLocator.Instance.ToggleSettingVM;
        }

        protected override void OnRemovedFromJournal(JournalEntryRemovedEventArgs e)
        {
            // Both data contexts are cleared when the page leaves the journal.
            this.MaskPanel.DataContext = null;
            this.DataContext = null;
            base.OnRemovedFromJournal(e);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Initialize runs on each arrival, so the view model picks up the SettingType the
            // calling page set just before navigating.
            ViewModelLocator.Instance.ToggleSettingVM.Initialize();
            CydaLin.Cherry.Phone.Core.StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);
        }

    }
}
