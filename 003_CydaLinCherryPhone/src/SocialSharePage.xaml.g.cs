#pragma warning disable 1591

namespace CydaLin.Cherry.Phone {
    
    
    public partial class SocialSharePage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBox txtContent;
        
        internal System.Windows.Controls.StackPanel spCountTips;
        
        internal System.Windows.Controls.StackPanel spLines;
        
        internal System.Windows.Controls.Image imgShare;
        
        internal System.Windows.Controls.Border borderDelete;
        
        internal System.Windows.Controls.Image imgDelete;
        
        internal System.Windows.Controls.Grid MaskPanel;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/SocialSharePage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.txtContent = ((System.Windows.Controls.TextBox)(this.FindName("txtContent")));
            this.spCountTips = ((System.Windows.Controls.StackPanel)(this.FindName("spCountTips")));
            this.spLines = ((System.Windows.Controls.StackPanel)(this.FindName("spLines")));
            this.imgShare = ((System.Windows.Controls.Image)(this.FindName("imgShare")));
            this.borderDelete = ((System.Windows.Controls.Border)(this.FindName("borderDelete")));
            this.imgDelete = ((System.Windows.Controls.Image)(this.FindName("imgDelete")));
            this.MaskPanel = ((System.Windows.Controls.Grid)(this.FindName("MaskPanel")));
        }
    }
}

#pragma warning restore 1591
