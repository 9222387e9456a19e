/*
 * Lists the user's favourite statuses from the favourites view model, reloading them each time the
 * page loads. Tapping an item marks it read and stores it in App.Session along with the whole
 * favourites list. It then opens the content page at that item's position in the list. Pressing
 * back clears the session's current section.
 */
using System;
using System.ComponentModel;
using CydaLin.Cherry.Service.Models;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Phone.Core;
namespace CydaLin.Cherry.Phone
{
    public partial class FavoritesPage : PhoneApplicationPage
    {

        public FavoritesPage()
        {
            InitializeComponent();
            Loaded += FavoritesPage_Loaded;
            DataContext = ViewModelLocator.Instance.FavoritesVM;
            MaskPanel.DataContext = App.Settings;
        }

        void FavoritesPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded, so returning from the content page refreshes the list.
            ViewModelLocator.Instance.FavoritesVM.LoadFavorites();
        }

        #region Event

        #region Navigation Event
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);
        }
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            App.Session.CurrentSection = null;
            base.OnBackKeyPress(e);
        }
        protected override void OnRemovedFromJournal(System.Windows.Navigation.JournalEntryRemovedEventArgs e)
        {
            DataContext = null;
            MaskPanel.DataContext = null;

            base.OnRemovedFromJournal(e);
        }

        #endregion

        private void LbStatuses_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Resetting SelectedIndex to -1 at the end raises this event again, and this guard
            // ignores that second call.
            if (lbStatuses.SelectedIndex == -1)
                return;
            var selectedStatus = lbStatuses.SelectedItem as Status;
            if (selectedStatus != null)
            {
                selectedStatus.IsRead = 1;
                App.Session.CurrentStatus = selectedStatus;
                App.Session.CurrentSectionStatuses = ViewModelLocator.Instance.FavoritesVM.Statuses;
                // The index is the item's position in the shared list. For example, tapping the
                // third favourite gives index=2 in the query string.
                int index = App.Session.CurrentSectionStatuses.IndexOf(App.Session.CurrentStatus);
                NavigationService.Navigate(new Uri(string.Format("/ContentPage.xaml?index={0}", index), UriKind.Relative));
            }
            // Clearing the selection lets the same item be tapped again later.
            lbStatuses.SelectedIndex = -1;
        }
        ~FavoritesPage()
        {
        }
        #endregion
    }
}
