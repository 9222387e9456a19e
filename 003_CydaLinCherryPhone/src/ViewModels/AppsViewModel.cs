/*
 * Holds the recommended-apps list for binding and fetches it once over HTTP. Initlize skips the
 * request when items are already present or a request is in flight. Reset drops the cached list so
 * the next Initlize fetches again.
 */
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.Models;

namespace CydaLin.Cherry.Phone.ViewModels
{
    public class AppsViewModel : ViewModelBase<AppsViewModel>
    {
        public AppsViewModel()
            : base(null)
        {
        }

        private ObservableCollection<AppRecommend> apps;

        public ObservableCollection<AppRecommend> Apps
        {
            get { return apps; }
            set
            {
                apps = value;
                OnPropertyChanged(m => m.Apps);
            }
        }

        /// <summary>
        /// Set while a request runs; cleared on both completion and failure so a later call can
        /// retry.
        /// </summary>
        private bool isLoadingAppRecommend;

        public void Initlize()
        {
            // A non-empty list counts as loaded; a null or empty one triggers a fetch.
            if (apps != null && apps.Count > 0)
            {
                return;
            }
            if (isLoadingAppRecommend)
            {
                return;
            }
            isLoadingAppRecommend = true;
            var task = new GetAppRecommendHttpTask(new Service.Bundle.GetAppRecommendBundle
            {
                Count = "40",
                PI = "0"
            });
            // Assigning through the property raises change notification for bound views.
            task.Completed += (sender, e) =>
            {
                Apps = e.Result;
                isLoadingAppRecommend = false;
            };

            task.Faulted += (sender, e) =>
            {
                isLoadingAppRecommend = false;
            };

            task.Execute();
        }

        /// <summary>
        /// Only the field is cleared, with no notification, so bound views keep the old list until
        /// Apps is set again.
        /// </summary>
        public void Reset()
        {
            apps = null;
        }
    }
}
