#pragma warning disable 1591

namespace CydaLin.Cherry.Phone {
    
    
    public partial class SectionSearchPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Microsoft.Phone.Controls.PhoneTextBox phoneTxtSearchContent;
        
        internal CydaLin.Cherry.Phone.Controls.CustomResultControl resultSection;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/SectionSearchPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.phoneTxtSearchContent = ((Microsoft.Phone.Controls.PhoneTextBox)(this.FindName("phoneTxtSearchContent")));
            this.resultSection = ((CydaLin.Cherry.Phone.Controls.CustomResultControl)(this.FindName("resultSection")));
            this.MaskPanel = ((System.Windows.Controls.Grid)(this.FindName("MaskPanel")));
        }
    }
}

#pragma warning restore 1591
