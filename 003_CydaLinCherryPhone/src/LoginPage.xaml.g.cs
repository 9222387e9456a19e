#pragma warning disable 1591

namespace CydaLin.Cherry.Phone {
    
    
    public partial class LoginPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Microsoft.Phone.Controls.Pivot PivotMain;
        
        internal Microsoft.Phone.Controls.PhoneTextBox phoneTxtUserNameOrEmail;
        
        internal System.Windows.Controls.PasswordBox txtLoginPwd;
        
        internal System.Windows.Controls.TextBlock lblLoginPwdHint;
        
        internal System.Windows.Controls.StackPanel spSocialLogin;
        
        internal Microsoft.Phone.Controls.PhoneTextBox phoneTxtRegEmail;
        
        internal Microsoft.Phone.Controls.PhoneTextBox phoneTxtRegUserName;
        
        internal System.Windows.Controls.PasswordBox txtRegPwd;
        
        internal System.Windows.Controls.TextBlock lblRegPwdHint;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/LoginPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.PivotMain = ((Microsoft.Phone.Controls.Pivot)(this.FindName("PivotMain")));
            this.phoneTxtUserNameOrEmail = ((Microsoft.Phone.Controls.PhoneTextBox)(this.FindName("phoneTxtUserNameOrEmail")));
            this.txtLoginPwd = ((System.Windows.Controls.PasswordBox)(this.FindName("txtLoginPwd")));
            this.lblLoginPwdHint = ((System.Windows.Controls.TextBlock)(this.FindName("lblLoginPwdHint")));
            this.spSocialLogin = ((System.Windows.Controls.StackPanel)(this.FindName("spSocialLogin")));
            this.phoneTxtRegEmail = ((Microsoft.Phone.Controls.PhoneTextBox)(this.FindName("phoneTxtRegEmail")));
            this.phoneTxtRegUserName = ((Microsoft.Phone.Controls.PhoneTextBox)(this.FindName("phoneTxtRegUserName")));
            this.txtRegPwd = ((System.Windows.Controls.PasswordBox)(this.FindName("txtRegPwd")));
            this.lblRegPwdHint = ((System.Windows.Controls.TextBlock)(this.FindName("lblRegPwdHint")));
            this.MaskPanel = ((System.Windows.Controls.Grid)(this.FindName("MaskPanel")));
        }
    }
}

#pragma warning restore 1591
