#pragma warning disable 1591

namespace CydaLin.Cherry.Phone {
    
    
    public partial class FeedBackDetailsPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Grid gridFeedBackDetails;
        
        internal System.Windows.Controls.ItemsControl lbReplies;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/FeedBackDetailsPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.gridFeedBackDetails = ((System.Windows.Controls.Grid)(this.FindName("gridFeedBackDetails")));
            this.lbReplies = ((System.Windows.Controls.ItemsControl)(this.FindName("lbReplies")));
            this.MaskPanel = ((System.Windows.Controls.Grid)(this.FindName("MaskPanel")));
        }
    }
}

#pragma warning restore 1591
