#pragma warning disable 1591

namespace CydaLin.Cherry.Phone {
    
    
    public partial class CustomSectionPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Microsoft.Phone.Controls.PhoneTextBox phoneTxt;
        
        internal Microsoft.Phone.Controls.Pivot pivotResult;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/CustomSectionPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.phoneTxt = ((Microsoft.Phone.Controls.PhoneTextBox)(this.FindName("phoneTxt")));
            this.pivotResult = ((Microsoft.Phone.Controls.Pivot)(this.FindName("pivotResult")));
        }
    }
}

#pragma warning restore 1591
