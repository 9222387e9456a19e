#pragma warning disable 1591

namespace CydaLin.Cherry.Phone {
    
    
    public partial class SettingsPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Microsoft.Phone.Controls.Pivot pivotRoot;
        
        internal Microsoft.Phone.Controls.ListPicker lpSkin;
        
        internal System.Windows.Controls.Button spLuminance;
        
        internal System.Windows.Controls.TextBlock lblLuminanceTips;
        
        internal System.Windows.Controls.Button btnLockScreenImage;
        
        internal System.Windows.Controls.TextBlock lblLockScreenImage;
        
        internal System.Windows.Controls.Button spLiveTile;
        
        internal System.Windows.Controls.TextBlock lblLiveTile;
        
        internal System.Windows.Controls.Button btnDoubleTap;
        
        internal System.Windows.Controls.TextBlock lblDoubleTap;
        
        internal System.Windows.Controls.Button spClearCache;
        
        internal Microsoft.Phone.Controls.ListPicker lpOfflineCount;
        
        internal System.Windows.Controls.Button spWifiSetting;
        
        internal System.Windows.Controls.TextBlock lblNetworkState;
        
        internal System.Windows.Controls.Button spOfflineImageSetting;
        
        internal System.Windows.Controls.TextBlock lblDownloadImageState;
        
        internal System.Windows.Controls.Button spLockScreenSetting;
        
        internal System.Windows.Controls.TextBlock lblLockScreenDownLoad;
        
        internal System.Windows.Controls.Button spTextMode;
        
        internal System.Windows.Controls.TextBlock lblTextMode;
        
        internal System.Windows.Controls.Button btnFullTextSetting;
        
        internal System.Windows.Controls.ListBox lbAccountsManage;
        
        internal System.Windows.Controls.Button btnFeedBack;
        
        internal System.Windows.Controls.Button btnRate;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/SettingsPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.pivotRoot = ((Microsoft.Phone.Controls.Pivot)(this.FindName("pivotRoot")));
            this.lpSkin = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("lpSkin")));
            this.spLuminance = ((System.Windows.Controls.Button)(this.FindName("spLuminance")));
            this.lblLuminanceTips = ((System.Windows.Controls.TextBlock)(this.FindName("lblLuminanceTips")));
            this.btnLockScreenImage = ((System.Windows.Controls.Button)(this.FindName("btnLockScreenImage")));
            this.lblLockScreenImage = ((System.Windows.Controls.TextBlock)(this.FindName("lblLockScreenImage")));
            this.spLiveTile = ((System.Windows.Controls.Button)(this.FindName("spLiveTile")));
            this.lblLiveTile = ((System.Windows.Controls.TextBlock)(this.FindName("lblLiveTile")));
            this.btnDoubleTap = ((System.Windows.Controls.Button)(this.FindName("btnDoubleTap")));
            this.lblDoubleTap = ((System.Windows.Controls.TextBlock)(this.FindName("lblDoubleTap")));
            this.spClearCache = ((System.Windows.Controls.Button)(this.FindName("spClearCache")));
            this.lpOfflineCount = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("lpOfflineCount")));
            this.spWifiSetting = ((System.Windows.Controls.Button)(this.FindName("spWifiSetting")));
            this.lblNetworkState = ((System.Windows.Controls.TextBlock)(this.FindName("lblNetworkState")));
            this.spOfflineImageSetting = ((System.Windows.Controls.Button)(this.FindName("spOfflineImageSetting")));
            this.lblDownloadImageState = ((System.Windows.Controls.TextBlock)(this.FindName("lblDownloadImageState")));
            this.spLockScreenSetting = ((System.Windows.Controls.Button)(this.FindName("spLockScreenSetting")));
            this.lblLockScreenDownLoad = ((System.Windows.Controls.TextBlock)(this.FindName("lblLockScreenDownLoad")));
            this.spTextMode = ((System.Windows.Controls.Button)(this.FindName("spTextMode")));
            this.lblTextMode = ((System.Windows.Controls.TextBlock)(this.FindName("lblTextMode")));
            this.btnFullTextSetting = ((System.Windows.Controls.Button)(this.FindName("btnFullTextSetting")));
            this.lbAccountsManage = ((System.Windows.Controls.ListBox)(this.FindName("lbAccountsManage")));
            this.btnFeedBack = ((System.Windows.Controls.Button)(this.FindName("btnFeedBack")));
            this.btnRate = ((System.Windows.Controls.Button)(this.FindName("btnRate")));
            this.MaskPanel = ((System.Windows.Controls.Grid)(this.FindName("MaskPanel")));
        }
    }
}

#pragma warning restore 1591
