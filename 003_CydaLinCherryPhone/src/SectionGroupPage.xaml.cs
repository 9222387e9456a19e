/*
 * A page that initializes the shared SectionGroupVM once per page instance and logs a page view on
 * every navigation to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Service.LocalTasks;
using CydaLin.Cherry.Controls;
using Microsoft.Phone.Shell;

namespace CydaLin.Cherry.Phone
{
    public partial class SectionGroupPage : PhoneApplicationPage
    {
        public SectionGroupPage()
        {
            InitializeComponent();
            // Initialize runs in the constructor, so coming back to the same instance does not run
            // it again.
            ViewModelLocator.Instance.SectionGroupVM.Initialize();
        }
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);
        }
    }
}
