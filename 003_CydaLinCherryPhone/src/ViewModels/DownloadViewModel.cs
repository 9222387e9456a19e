/*
 * Exposes a page title and the downloader's download data for binding on the offline-download
 * page. Both setters raise a change notification only when the value actually differs.
 */
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Phone.Core;

namespace CydaLin.Cherry.Phone.ViewModels
{
    public class DownloadViewModel : ViewModelBase<DownloadViewModel>
    {
        private string pageTitle;
        public string PageTitle
        {
            get { return pageTitle; }
            set
            {
                if (pageTitle != value)
                {
                    pageTitle = value;
                    OnPropertyChanged(m => m.PageTitle);
                }
            }
        }

        private DownloadData data;
        public DownloadData Data
        {
            get { return data; }
            set
            {
                if (data != value)
                {
                    data = value;
                    OnPropertyChanged(m => m.Data);
                }
            }
        }

        public DownloadViewModel()
            : base()
        {
            PageTitle = "离线下载";
            // Data is taken from App.Downloader once, when the view model is constructed.
            Data = App.Downloader.Data;
        }
    }
}
