#pragma warning disable 1591

namespace CydaLin.Cherry.Phone.Controls {
    
    
    public partial class FontPanel : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Slider sliderLuminance;
        
        internal System.Windows.Controls.RadioButton radioBtnDenXian;
        
        internal System.Windows.Controls.RadioButton radioBtnYaHei;
        
        internal System.Windows.Controls.RadioButton radioBtnSmall;
        
        internal System.Windows.Controls.RadioButton radioBtnPublic;
        
        internal System.Windows.Controls.RadioButton radioBtnLarge;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/Controls/FontPanel.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.sliderLuminance = ((System.Windows.Controls.Slider)(this.FindName("sliderLuminance")));
            this.radioBtnDenXian = ((System.Windows.Controls.RadioButton)(this.FindName("radioBtnDenXian")));
            this.radioBtnYaHei = ((System.Windows.Controls.RadioButton)(this.FindName("radioBtnYaHei")));
            this.radioBtnSmall = ((System.Windows.Controls.RadioButton)(this.FindName("radioBtnSmall")));
            this.radioBtnPublic = ((System.Windows.Controls.RadioButton)(this.FindName("radioBtnPublic")));
            this.radioBtnLarge = ((System.Windows.Controls.RadioButton)(this.FindName("radioBtnLarge")));
        }
    }
}

#pragma warning restore 1591
