/*
 * Shows the user's favorite statuses from the session, starting a sync when none are cached.
 * LoadFavorites either uses the cached list, shows a busy indicator while a sync is already
 * running, or starts a sync whose callback GetFavoritesComplate stops the indicator. Every result
 * passes through FavoriteStatusChanged, which stores the raw list, builds the display list and
 * toggles the empty-list tip.
 */
using System.Windows;
using System.Collections.ObjectModel;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Phone.Helper;

namespace CydaLin.Cherry.Phone.ViewModels
{
    public class FavoritesViewModel : ViewModelBase<FavoritesViewModel>
    {
        public ObservableCollection<Status> Statuses;

        private ObservableCollection<Status> statusesToShow;
        public ObservableCollection<Status> StatusesToShow
        {
            get { return statusesToShow; }
            set
            {
                statusesToShow = value;
                OnPropertyChanged(m => m.StatusesToShow);
            }
        }

        private Visibility tipVisibility;
        public Visibility TipVisibility
        {
            get { return tipVisibility; }
            set
            {
                tipVisibility = value;
                OnPropertyChanged(m => m.TipVisibility);
            }
        }

        public FavoritesViewModel()
            : base()
        {
            TipVisibility = Visibility.Collapsed;
        }

        public void LoadFavorites()
        {
            // The current section is set to a favorites entry whose ID and type are both "-1".
            App.Session.CurrentSection = new Section() { SectionID = "-1", SectionType = "-1", Title = "我的收藏" };
            if (App.Session.FavoriteStatuses == null || App.Session.FavoriteStatuses.Count == 0)
            {
                // On this path only the busy indicator starts; no completion callback is passed
                // here.
                if (App.Session.IsSyncingFavotites)
                    GlobalIndicator.Instance.StartBusy("", true);
                else
                    App.Session.LoginSyncFavorites(GetFavoritesComplate);
            }
            else
                this.FavoriteStatusChanged(App.Session.FavoriteStatuses);
        }

        void GetFavoritesComplate()
        {
            GlobalIndicator.Instance.StopBusy();
            // A null list and an empty list both go through the null branch, so the tip is shown
            // in either case.
            if (App.Session.FavoriteStatuses != null && App.Session.FavoriteStatuses.Count > 0)
                this.FavoriteStatusChanged(App.Session.FavoriteStatuses);
            else
                this.FavoriteStatusChanged(null);
        }

        /// <summary>
        /// Statuses holds the raw collection; StatusesToShow holds what StatusHelper.StatusAdapter
        /// builds from it for display.
        /// </summary>
        private void FavoriteStatusChanged(ObservableCollection<Status> statuses)
        {
            if (statuses == null)
            {
                Statuses = null;
                StatusesToShow = null;
                TipVisibility = Visibility.Visible;
            }
            else
            {
                Statuses = statuses;
                StatusesToShow = StatusHelper.StatusAdapter(statuses);
                TipVisibility = Visibility.Collapsed;
            }
        }

        public void ReSet()
        {
            // Only the public field is replaced; StatusesToShow and TipVisibility keep their
            // values, and no notification is raised.
            Statuses = new ObservableCollection<Status>();
        }

        private DelegateCommand syncFavoriteCommand;
        public DelegateCommand SyncFavoriteCommand
        {
            get
            {
                // The command is created on first access and reused after that.
                return syncFavoriteCommand ?? (syncFavoriteCommand = new DelegateCommand(() =>
                {
                    // Syncing requires a logged-on user; otherwise a toast asks the user to log in
                    // first.
                    if (App.Settings.IsLoggedOn)
                        App.Session.LoginSyncFavorites(this.GetFavoritesComplate);
                    else
                        CydaLin.Cherry.Controls.ToastPrompt.Show("同步前请先登录云阅");
                }));
            }
        }
    }
}
