#pragma warning disable 1591

namespace CydaLin.Cherry.Phone {
    
    
    public partial class SectionImagePage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal CydaLin.Cherry.Controls.ScrollContent contentView;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/SectionImagePage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.contentView = ((CydaLin.Cherry.Controls.ScrollContent)(this.FindName("contentView")));
        }
    }
}

#pragma warning restore 1591
