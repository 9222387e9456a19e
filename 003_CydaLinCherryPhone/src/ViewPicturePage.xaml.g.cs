#pragma warning disable 1591

namespace CydaLin.Cherry.Phone {
    
    
    public partial class ViewPicturePage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Grid ContentPanel;
        
        internal System.Windows.Media.CompositeTransform transform;
        
        internal System.Windows.Controls.Image imageNew;
        
        internal System.Windows.Controls.Image imageOld;
        
        internal CydaLin.Cherry.Controls.BottomBar bottomBar;
        
        internal CydaLin.Cherry.Phone.Controls.ViewPictureBottomBar viewPictureBottomBar;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/ViewPicturePage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.transform = ((System.Windows.Media.CompositeTransform)(this.FindName("transform")));
            this.imageNew = ((System.Windows.Controls.Image)(this.FindName("imageNew")));
            this.imageOld = ((System.Windows.Controls.Image)(this.FindName("imageOld")));
            this.bottomBar = ((CydaLin.Cherry.Controls.BottomBar)(this.FindName("bottomBar")));
            this.viewPictureBottomBar = ((CydaLin.Cherry.Phone.Controls.ViewPictureBottomBar)(this.FindName("viewPictureBottomBar")));
            this.MaskPanel = ((System.Windows.Controls.Grid)(this.FindName("MaskPanel")));
        }
    }
}

#pragma warning restore 1591
