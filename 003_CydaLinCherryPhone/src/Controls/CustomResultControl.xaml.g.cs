#pragma warning disable 1591

namespace CydaLin.Cherry.Phone.Controls {
    
    
    public partial class CustomResultControl : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.StackPanel PanelStarting;
        
        internal System.Windows.Controls.StackPanel PanelNoResult;
        
        internal System.Windows.Controls.ListBox lbSections;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/Controls/CustomResultControl.xaml", System.UriKind.Relative));
            this.PanelStarting = ((System.Windows.Controls.StackPanel)(this.FindName("PanelStarting")));
            this.PanelNoResult = ((System.Windows.Controls.StackPanel)(this.FindName("PanelNoResult")));
            this.lbSections = ((System.Windows.Controls.ListBox)(this.FindName("lbSections")));
        }
    }
}

#pragma warning restore 1591
