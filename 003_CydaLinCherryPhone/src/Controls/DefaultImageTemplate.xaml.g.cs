#pragma warning disable 1591

namespace CydaLin.Cherry.Phone.Controls {
    
    
    public partial class DefaultImageTemplate : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Image image_0;
        
        internal System.Windows.Controls.Image image_1;
        
        internal System.Windows.Controls.Image image_2;
        
        internal System.Windows.Controls.Image image_3;
        
        internal System.Windows.Controls.Image image_4;
        
        internal System.Windows.Controls.Image image_5;
        
        internal System.Windows.Controls.Image image_6;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/Controls/DefaultImageTemplate.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.image_0 = ((System.Windows.Controls.Image)(this.FindName("image_0")));
            this.image_1 = ((System.Windows.Controls.Image)(this.FindName("image_1")));
            this.image_2 = ((System.Windows.Controls.Image)(this.FindName("image_2")));
            this.image_3 = ((System.Windows.Controls.Image)(this.FindName("image_3")));
            this.image_4 = ((System.Windows.Controls.Image)(this.FindName("image_4")));
            this.image_5 = ((System.Windows.Controls.Image)(this.FindName("image_5")));
            this.image_6 = ((System.Windows.Controls.Image)(this.FindName("image_6")));
        }
    }
}

#pragma warning restore 1591
