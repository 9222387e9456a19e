#pragma warning disable 1591

namespace CydaLin.Cherry.OpenAPI.UserControls {
    
    
    public partial class OAuthControl : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Microsoft.Phone.Controls.WebBrowser webbrowser;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.OpenAPI;component/CydaLin/Cherry/OpenAPI/UserControls/OAuthControl.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.webbrowser = ((Microsoft.Phone.Controls.WebBrowser)(this.FindName("webbrowser")));
        }
    }
}

#pragma warning restore 1591
