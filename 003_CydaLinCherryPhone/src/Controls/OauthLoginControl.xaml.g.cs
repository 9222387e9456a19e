#pragma warning disable 1591

namespace CydaLin.Cherry.Phone.Controls {
    
    
    public partial class OauthLoginControl : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Microsoft.Phone.Controls.PhoneTextBox phoneTxtUserNameOrEmail;
        
        internal System.Windows.Controls.PasswordBox txtLoginPwd;
        
        internal System.Windows.Controls.TextBlock lblLoginPwdHint;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/Controls/OauthLoginControl.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.phoneTxtUserNameOrEmail = ((Microsoft.Phone.Controls.PhoneTextBox)(this.FindName("phoneTxtUserNameOrEmail")));
            this.txtLoginPwd = ((System.Windows.Controls.PasswordBox)(this.FindName("txtLoginPwd")));
            this.lblLoginPwdHint = ((System.Windows.Controls.TextBlock)(this.FindName("lblLoginPwdHint")));
        }
    }
}

#pragma warning restore 1591
