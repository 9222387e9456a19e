/*
 * Shows the details of the view model's current feedback item. It restores that item from
 * tombstoned state when one was saved, and saves it whenever the app is deactivated. Each
 * navigation builds a details panel with FeedBackDetails.GetFeedBackDetailsSP and puts it in the
 * grid in place of the panel shown before.
 */
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Service.Models;
using System.Windows.Controls;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Phone.Controls;
using CydaLin.Cherry.Framework.Phone;
namespace CydaLin.Cherry.Phone
{
    public partial class FeedBackDetailsPage : PhoneApplicationPage
    {
        /// <summary>
        /// Keeps the panel currently in the grid so the next navigation can remove exactly that
        /// element.
        /// </summary>
        private System.Windows.UIElement detailsPanel;

        public FeedBackDetailsPage()
        {
            InitializeComponent();

            DataContext = ViewModelLocator.Instance.FeedBackVM;
            MaskPanel.DataContext = ViewModelLocator.Instance.Settings;
            PhoneApplicationService.Current.Deactivated += Current_Deactivated;
        }

        #region Event

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            var curStatus = Tombstoning.Load<FeedbackItem>("CurrentFeedBack", (FeedbackItem)null);
            // A saved item overrides the view model's current feedback; with nothing saved, the
            // item already set by the list page is used.
            if (curStatus != null)
            {
                ViewModelLocator.Instance.FeedBackVM.CurrentFeedBack = curStatus;
            }
            var stackPanel = FeedBackDetails.GetFeedBackDetailsSP(ViewModelLocator.Instance.FeedBackVM.CurrentFeedBack);
            // The details panel is rebuilt on every navigation to this page, replacing the previous one.
            if (detailsPanel != null)
            {
                gridFeedBackDetails.Children.Remove(detailsPanel);
            }
            detailsPanel = stackPanel;
            gridFeedBackDetails.Children.Add(stackPanel);
            base.OnNavigatedTo(e);
        }
        void Current_Deactivated(object sender, DeactivatedEventArgs e)
        {
            Tombstoning.Save("CurrentFeedBack", ViewModelLocator.Instance.FeedBackVM.CurrentFeedBack);
        }

        protected override void OnRemovedFromJournal(System.Windows.Navigation.JournalEntryRemovedEventArgs e)
        {
            DataContext = null;
            MaskPanel.DataContext = null;
            // The app-wide Deactivated subscription would otherwise keep this page referenced
            // after it leaves the back stack.
            PhoneApplicationService.Current.Deactivated -= Current_Deactivated;
            base.OnRemovedFromJournal(e);
        }
        #endregion
    }
}
