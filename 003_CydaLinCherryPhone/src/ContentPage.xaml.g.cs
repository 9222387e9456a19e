#pragma warning disable 1591

namespace CydaLin.Cherry.Phone {
    
    
    public partial class ContentPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal CydaLin.Cherry.Controls.ContentViewControl contentView;
        
        internal CydaLin.Cherry.Controls.ContentViewItem cvItem_0;
        
        internal CydaLin.Cherry.Controls.ContentViewItem cvItem_1;
        
        internal CydaLin.Cherry.Controls.ContentViewItem cvItem_2;
        
        internal CydaLin.Cherry.Controls.BottomBar bottomBar;
        
        internal CydaLin.Cherry.Phone.Controls.ContentPageBottomBar contentPageBottomBar;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/ContentPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.contentView = ((CydaLin.Cherry.Controls.ContentViewControl)(this.FindName("contentView")));
            this.cvItem_0 = ((CydaLin.Cherry.Controls.ContentViewItem)(this.FindName("cvItem_0")));
            this.cvItem_1 = ((CydaLin.Cherry.Controls.ContentViewItem)(this.FindName("cvItem_1")));
            this.cvItem_2 = ((CydaLin.Cherry.Controls.ContentViewItem)(this.FindName("cvItem_2")));
            this.bottomBar = ((CydaLin.Cherry.Controls.BottomBar)(this.FindName("bottomBar")));
            this.contentPageBottomBar = ((CydaLin.Cherry.Phone.Controls.ContentPageBottomBar)(this.FindName("contentPageBottomBar")));
            this.MaskPanel = ((System.Windows.Controls.Grid)(this.FindName("MaskPanel")));
        }
    }
}

#pragma warning restore 1591
