#pragma warning disable 1591

namespace CydaLin.Cherry.Phone.Controls {
    
    
    public partial class MainPageBottomBar : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Image imageMode;
        
        internal System.Windows.Controls.TextBlock lblDarkMode;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/Controls/MainPageBottomBar.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.imageMode = ((System.Windows.Controls.Image)(this.FindName("imageMode")));
            this.lblDarkMode = ((System.Windows.Controls.TextBlock)(this.FindName("lblDarkMode")));
        }
    }
}

#pragma warning restore 1591
