/*
 * Page showing the app recommendation list, with its mask panel bound to the shared settings and
 * its layout bound to the shared apps view model.
 */
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Phone.Core;

namespace CydaLin.Cherry.Phone
{
    public partial class AppRecommendPage : PhoneApplicationPage
    {
        public AppRecommendPage()
        {
            InitializeComponent();
            MaskPanel.DataContext = App.Settings;
            LayoutRoot.DataContext = ViewModelLocator.Instance.AppsVM;
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Re-initializes the view model on every arrival, back navigation included; Reset runs
            // once the page leaves the back stack.
            ViewModelLocator.Instance.AppsVM.Initlize();
            StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);
        }

        protected override void OnRemovedFromJournal(System.Windows.Navigation.JournalEntryRemovedEventArgs e)
        {
            ViewModelLocator.Instance.AppsVM.Reset();
            base.OnRemovedFromJournal(e);
        }
    }
}
