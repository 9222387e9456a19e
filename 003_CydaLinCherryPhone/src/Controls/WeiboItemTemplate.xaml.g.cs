#pragma warning disable 1591

namespace CydaLin.Cherry.Phone.Controls {
    
    
    public partial class WeiboItemTemplate : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Image imageAvatar;
        
        internal System.Windows.Controls.TextBlock lblName;
        
        internal System.Windows.Controls.TextBlock lblTime;
        
        internal System.Windows.Controls.StackPanel spContent;
        
        internal System.Windows.Controls.TextBlock lblContent;
        
        internal System.Windows.Controls.Border borderStatus;
        
        internal System.Windows.Controls.Image imageStatus;
        
        internal System.Windows.Controls.StackPanel spRet;
        
        internal System.Windows.Controls.TextBlock lblRetContent;
        
        internal System.Windows.Controls.Border borderRetStatus;
        
        internal System.Windows.Controls.Image imageRetStatus;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/Controls/WeiboItemTemplate.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.imageAvatar = ((System.Windows.Controls.Image)(this.FindName("imageAvatar")));
            this.lblName = ((System.Windows.Controls.TextBlock)(this.FindName("lblName")));
            this.lblTime = ((System.Windows.Controls.TextBlock)(this.FindName("lblTime")));
            this.spContent = ((System.Windows.Controls.StackPanel)(this.FindName("spContent")));
            this.lblContent = ((System.Windows.Controls.TextBlock)(this.FindName("lblContent")));
            this.borderStatus = ((System.Windows.Controls.Border)(this.FindName("borderStatus")));
            this.imageStatus = ((System.Windows.Controls.Image)(this.FindName("imageStatus")));
            this.spRet = ((System.Windows.Controls.StackPanel)(this.FindName("spRet")));
            this.lblRetContent = ((System.Windows.Controls.TextBlock)(this.FindName("lblRetContent")));
            this.borderRetStatus = ((System.Windows.Controls.Border)(this.FindName("borderRetStatus")));
            this.imageRetStatus = ((System.Windows.Controls.Image)(this.FindName("imageRetStatus")));
        }
    }
}

#pragma warning restore 1591
