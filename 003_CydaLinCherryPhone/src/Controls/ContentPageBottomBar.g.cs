using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;


namespace CydaLin.Cherry.Phone.Controls {
    public class ContentPageBottomBar : System.Windows.Controls.UserControl {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.Image imgFavorite;
        internal System.Windows.Controls.TextBlock lblFavotite;
        private bool _contentLoaded;
        
        public CydaLin.Cherry.Controls.BottomBar BottomBar { get; set; }
        
        public event EventHandler<RoutedEventArgs> ShareClick;
        
        public event EventHandler<RoutedEventArgs> FavoriteClick;
        
        public event EventHandler<RoutedEventArgs> CommentClick;
        
        public event EventHandler<RoutedEventArgs> FontClick;
        
        public ContentPageBottomBar() {
            InitializeComponent();
        }
        
        public override void OnApplyTemplate() {
            BottomBar = this.Parent as CydaLin.Cherry.Controls.BottomBar;
            base.OnApplyTemplate();
        }
        
        private void btnShare_Click(object sender, RoutedEventArgs e) {
            if (ShareClick != null) {
                ShareClick(sender, e);
            }
        }
        
        private void btnFavorite_Click(object sender, RoutedEventArgs e) {
            if (FavoriteClick != null) {
                FavoriteClick(sender, e);
            }
        }
        
        private void btnComment_Click(object sender, RoutedEventArgs e) {
            if (CommentClick != null) {
                CommentClick(sender, e);
            }
        }
        
        private void btnFont_Click(object sender, RoutedEventArgs e) {
            if (FontClick != null) {
                FontClick(sender, e);
            }
        }
        
        public void SetFavoriteState(bool isFavorite, bool isShowMessage) {
            if (isFavorite) {
                imgFavorite.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Assets/Images/Generic/ContentBottomBar/favs.png", UriKind.Relative));
                lblFavotite.Text = "取消收藏";
                if (isShowMessage) {
                    CydaLin.Cherry.Controls.ToastPrompt.Show("收藏成功", null);
                }
            }
            else {
                imgFavorite.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Assets/Images/Generic/ContentBottomBar/unfavs.png", UriKind.Relative));
                lblFavotite.Text = "收藏";
                if (isShowMessage) {
                    CydaLin.Cherry.Controls.ToastPrompt.Show("取消收藏", null);
                }
            }
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/Controls/UserControls/ContentPageBottomBar.xam" +
                        "l", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.imgFavorite = ((System.Windows.Controls.Image)(this.FindName("imgFavorite")));
            this.lblFavotite = ((System.Windows.Controls.TextBlock)(this.FindName("lblFavotite")));
        }
    }
}
