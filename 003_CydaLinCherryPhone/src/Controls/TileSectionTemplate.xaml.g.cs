#pragma warning disable 1591

namespace CydaLin.Cherry.Phone.Controls {
    
    
    public partial class TileSectionTemplate : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Border borderHotSection;
        
        internal System.Windows.Controls.Image imageHotSection;
        
        internal System.Windows.Controls.TextBlock lblHotTitleBlack;
        
        internal System.Windows.Controls.TextBlock lblHotTitleWhite;
        
        internal System.Windows.Controls.Grid grid_0;
        
        internal System.Windows.Controls.Image imageSection_0;
        
        internal System.Windows.Controls.TextBlock lblTitle_0;
        
        internal System.Windows.Controls.Grid grid_1;
        
        internal System.Windows.Controls.Image imageSection_1;
        
        internal System.Windows.Controls.TextBlock lblTitle_1;
        
        internal System.Windows.Controls.Grid grid_2;
        
        internal System.Windows.Controls.Image imageSection_2;
        
        internal System.Windows.Controls.TextBlock lblTitle_2;
        
        internal System.Windows.Controls.Grid grid_3;
        
        internal System.Windows.Controls.Image imageSection_3;
        
        internal System.Windows.Controls.TextBlock lblTitle_3;
        
        internal System.Windows.Controls.Grid grid_4;
        
        internal System.Windows.Controls.Image imageSection_4;
        
        internal System.Windows.Controls.TextBlock lblTitle_4;
        
        internal System.Windows.Controls.Grid grid_5;
        
        internal System.Windows.Controls.Image imageSection_5;
        
        internal System.Windows.Controls.TextBlock lblTitle_5;
        
        internal System.Windows.Controls.Grid grid_6;
        
        internal System.Windows.Controls.Image imageSection_6;
        
        internal System.Windows.Controls.TextBlock lblTitle_6;
        
        internal System.Windows.Controls.Grid grid_7;
        
        internal System.Windows.Controls.Image imageSection_7;
        
        internal System.Windows.Controls.TextBlock lblTitle_7;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/Controls/TileSectionTemplate.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.borderHotSection = ((System.Windows.Controls.Border)(this.FindName("borderHotSection")));
            this.imageHotSection = ((System.Windows.Controls.Image)(this.FindName("imageHotSection")));
            this.lblHotTitleBlack = ((System.Windows.Controls.TextBlock)(this.FindName("lblHotTitleBlack")));
            this.lblHotTitleWhite = ((System.Windows.Controls.TextBlock)(this.FindName("lblHotTitleWhite")));
            this.grid_0 = ((System.Windows.Controls.Grid)(this.FindName("grid_0")));
            this.imageSection_0 = ((System.Windows.Controls.Image)(this.FindName("imageSection_0")));
            this.lblTitle_0 = ((System.Windows.Controls.TextBlock)(this.FindName("lblTitle_0")));
            this.grid_1 = ((System.Windows.Controls.Grid)(this.FindName("grid_1")));
            this.imageSection_1 = ((System.Windows.Controls.Image)(this.FindName("imageSection_1")));
            this.lblTitle_1 = ((System.Windows.Controls.TextBlock)(this.FindName("lblTitle_1")));
            this.grid_2 = ((System.Windows.Controls.Grid)(this.FindName("grid_2")));
            this.imageSection_2 = ((System.Windows.Controls.Image)(this.FindName("imageSection_2")));
            this.lblTitle_2 = ((System.Windows.Controls.TextBlock)(this.FindName("lblTitle_2")));
            this.grid_3 = ((System.Windows.Controls.Grid)(this.FindName("grid_3")));
            this.imageSection_3 = ((System.Windows.Controls.Image)(this.FindName("imageSection_3")));
            this.lblTitle_3 = ((System.Windows.Controls.TextBlock)(this.FindName("lblTitle_3")));
            this.grid_4 = ((System.Windows.Controls.Grid)(this.FindName("grid_4")));
            this.imageSection_4 = ((System.Windows.Controls.Image)(this.FindName("imageSection_4")));
            this.lblTitle_4 = ((System.Windows.Controls.TextBlock)(this.FindName("lblTitle_4")));
            this.grid_5 = ((System.Windows.Controls.Grid)(this.FindName("grid_5")));
            this.imageSection_5 = ((System.Windows.Controls.Image)(this.FindName("imageSection_5")));
            this.lblTitle_5 = ((System.Windows.Controls.TextBlock)(this.FindName("lblTitle_5")));
            this.grid_6 = ((System.Windows.Controls.Grid)(this.FindName("grid_6")));
            this.imageSection_6 = ((System.Windows.Controls.Image)(this.FindName("imageSection_6")));
            this.lblTitle_6 = ((System.Windows.Controls.TextBlock)(this.FindName("lblTitle_6")));
            this.grid_7 = ((System.Windows.Controls.Grid)(this.FindName("grid_7")));
            this.imageSection_7 = ((System.Windows.Controls.Image)(this.FindName("imageSection_7")));
            this.lblTitle_7 = ((System.Windows.Controls.TextBlock)(this.FindName("lblTitle_7")));
        }
    }
}

#pragma warning restore 1591
