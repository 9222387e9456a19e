#pragma warning disable 1591

namespace CydaLin.Cherry.Phone {
    
    
    public partial class ReaderClassifyPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Image imageUpSpan;
        
        internal System.Windows.Controls.ListBox lbCydaLinReader;
        
        internal System.Windows.Controls.ListBox lbGoogleReader;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/ReaderClassifyPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.imageUpSpan = ((System.Windows.Controls.Image)(this.FindName("imageUpSpan")));
            this.lbCydaLinReader = ((System.Windows.Controls.ListBox)(this.FindName("lbCydaLinReader")));
            this.lbGoogleReader = ((System.Windows.Controls.ListBox)(this.FindName("lbGoogleReader")));
        }
    }
}

#pragma warning restore 1591
