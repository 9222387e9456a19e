#pragma warning disable 1591

namespace CydaLin.Cherry.Phone {
    
    
    public partial class CommentsPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.ListBox LbComments;
        
        internal System.Windows.Controls.ScrollViewer scrollContext;
        
        internal System.Windows.Controls.TextBox TxtContext;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/CommentsPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.LbComments = ((System.Windows.Controls.ListBox)(this.FindName("LbComments")));
            this.scrollContext = ((System.Windows.Controls.ScrollViewer)(this.FindName("scrollContext")));
            this.TxtContext = ((System.Windows.Controls.TextBox)(this.FindName("TxtContext")));
            this.MaskPanel = ((System.Windows.Controls.Grid)(this.FindName("MaskPanel")));
        }
    }
}

#pragma warning restore 1591
