#pragma warning disable 1591

namespace CydaLin.Cherry.Phone.Controls {
    
    
    public partial class CoverControl : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Grid gridCover;
        
        internal System.Windows.Controls.Image imageNew;
        
        internal System.Windows.Controls.Image imageOld;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/Controls/CoverControl.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.gridCover = ((System.Windows.Controls.Grid)(this.FindName("gridCover")));
            this.imageNew = ((System.Windows.Controls.Image)(this.FindName("imageNew")));
            this.imageOld = ((System.Windows.Controls.Image)(this.FindName("imageOld")));
        }
    }
}

#pragma warning restore 1591
