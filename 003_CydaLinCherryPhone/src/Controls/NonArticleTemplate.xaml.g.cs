#pragma warning disable 1591

namespace CydaLin.Cherry.Phone.Controls {
    
    
    public partial class NonArticleTemplate : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.ScrollViewer svContent;
        
        internal System.Windows.Controls.Image imageAvatar;
        
        internal System.Windows.Controls.TextBlock lblName;
        
        internal System.Windows.Controls.TextBlock lblTime;
        
        internal System.Windows.Controls.TextBlock lblContent;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/Controls/NonArticleTemplate.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.svContent = ((System.Windows.Controls.ScrollViewer)(this.FindName("svContent")));
            this.imageAvatar = ((System.Windows.Controls.Image)(this.FindName("imageAvatar")));
            this.lblName = ((System.Windows.Controls.TextBlock)(this.FindName("lblName")));
            this.lblTime = ((System.Windows.Controls.TextBlock)(this.FindName("lblTime")));
            this.lblContent = ((System.Windows.Controls.TextBlock)(this.FindName("lblContent")));
        }
    }
}

#pragma warning restore 1591
