/*
 * Provides the bottom-bar content for the main page. The favorite, offline-download and settings
 * buttons navigate through MainVM and then hide the enclosing BottomBar. The mode button raises
 * SectionModeChanged and refreshes its own icon and label. The parent BottomBar is captured during
 * arrange, so the hiding handlers depend on this control sitting directly inside one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CydaLin.Cherry.Phone.Core;

namespace CydaLin.Cherry.Phone.Controls
{
    public partial class MainPageBottomBar : UserControl
    {
        public CydaLin.Cherry.Controls.BottomBar BottomBar { get; set; }

        public MainPageBottomBar()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(MainPageBottomBar_Loaded);

        }

        void MainPageBottomBar_Loaded(object sender, RoutedEventArgs e)
        {
            InitializeMode();
        }

        #region OnSectionModeChanged 板块模式改变。

        public event EventHandler SectionModeChanged;
        public void OnSectionModeChanged(object sender, EventArgs e)
        {
            if (SectionModeChanged != null)
                SectionModeChanged(sender, e);
        }

        #endregion

        public void InitializeMode()
        {
            // The button shows the mode it switches to: in list mode it offers tile mode,
            // otherwise list mode.
            if (ViewModelLocator.Instance.MainVM.IsListModeSection)
            {
                imageMode.Source = new BitmapImage(new Uri(Application.Current.Resources["CherryImageMainPageBottomBarTileMode"].ToString(), UriKind.Relative));
                lblDarkMode.Text = "磁贴模式";
            }
            else
            {
                imageMode.Source = new BitmapImage(new Uri(Application.Current.Resources["CherryImageMainPageBottomBarListMode"].ToString(), UriKind.Relative));
                lblDarkMode.Text = "列表模式";
            }
        }

        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            // Recaptured on every arrange pass; it is null when the parent is not a BottomBar, and
            // the click handlers call Hide on it.
            BottomBar = this.Parent as CydaLin.Cherry.Controls.BottomBar;
            return base.ArrangeOverride(finalSize);
        }

        private void btnFavorite_Click(object sender, RoutedEventArgs e)
        {
            ViewModelLocator.Instance.MainVM.GotoFacorite();
            BottomBar.Hide();
        }

        private void btnOfflineDownLoad_Click(object sender, RoutedEventArgs e)
        {
            ViewModelLocator.Instance.MainVM.GotoOffLineDownLoad();
            BottomBar.Hide();
        }

        private void btnDarkMode_Click(object sender, RoutedEventArgs e)
        {
            // Subscribers handle the event before InitializeMode rereads IsListModeSection, so the
            // icon and label reflect whatever mode they leave; unlike the other buttons, this one
            // does not hide the bar.
            OnSectionModeChanged(this, new EventArgs());
            InitializeMode();

            StatisticsContext.LogEvent(StatisticsContext.EventHomepageSectionModeSwitch);
        }

        private void btnSettings_Click(object sender, RoutedEventArgs e)
        {
            ViewModelLocator.Instance.MainVM.GotoSettings();
            BottomBar.Hide();
        }
    }
}
