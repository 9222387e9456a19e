#pragma warning disable 1591

namespace CydaLin.Cherry.Phone {
    
    
    public partial class MainPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Grid gridHeader;
        
        internal System.Windows.Controls.Grid spContent;
        
        internal CydaLin.Cherry.Phone.Controls.BusyIndicator progressBar;
        
        internal CydaLin.Cherry.Controls.BottomBar bottomBar;
        
        internal CydaLin.Cherry.Phone.Controls.MainPageBottomBar mainPageBottomBar;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.gridHeader = ((System.Windows.Controls.Grid)(this.FindName("gridHeader")));
            this.spContent = ((System.Windows.Controls.Grid)(this.FindName("spContent")));
            this.progressBar = ((CydaLin.Cherry.Phone.Controls.BusyIndicator)(this.FindName("progressBar")));
            this.bottomBar = ((CydaLin.Cherry.Controls.BottomBar)(this.FindName("bottomBar")));
            this.mainPageBottomBar = ((CydaLin.Cherry.Phone.Controls.MainPageBottomBar)(this.FindName("mainPageBottomBar")));
            this.MaskPanel = ((System.Windows.Controls.Grid)(this.FindName("MaskPanel")));
        }
    }
}

#pragma warning restore 1591
