/*
 * Login form that reads a username and password and hands them to an AuthorizeBase. It reports the
 * result through the GetTokenComplated event. Initialize must be called before Login, because
 * authorizeBase is assigned only there. Focus handlers swap themed brushes on both inputs and show
 * or hide the password placeholder label.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.OpenAPI.Common;

namespace CydaLin.Cherry.Phone.Controls
{
    public partial class OauthLoginControl
    {
        /// <summary>
        /// Raised once per login callback, with the AuthorizeBase as sender and the callback's
        /// argument as event data.
        /// </summary>
        public event EventHandler<GetTokenComplatedArgs> GetTokenComplated;

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName {get; private set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Pwd { get; private set; }

        private AuthorizeBase authorizeBase;

        public OauthLoginControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the PasswordBox gets the placeholder and background handling; any other sender is
        /// treated as a PhoneTextBox and only its foreground changes.
        /// </summary>
        private void phoneTxt_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is PasswordBox)
            {
                var box = sender as PasswordBox;
                box.Foreground = Application.Current.Resources["CherrySearchContentFocusedBrush"] as SolidColorBrush;
                lblLoginPwdHint.Visibility = Visibility.Collapsed;
                box.Background = Application.Current.Resources["CherrySearchBackgroundFocusedBrush"] as SolidColorBrush;
            }
            else
            {
                (sender as Microsoft.Phone.Controls.PhoneTextBox).Foreground = Application.Current.Resources["CherrySearchContentFocusedBrush"] as SolidColorBrush;
            }        
        }

        private void phoneTxt_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is PasswordBox)
            {
                var box = sender as PasswordBox;
                box.Foreground = Application.Current.Resources["CherrySearchContentUnFocusedBrush"] as SolidColorBrush;
                // The placeholder comes back only when the box is left empty, so typed text is
                // never hidden behind it.
                if (box.Password.Length == 0)
                    lblLoginPwdHint.Visibility = Visibility.Visible;
                // An alpha of 51 out of 255 gives white at about 20% opacity as the unfocused
                // background.
                box.Background = new SolidColorBrush(Color.FromArgb(51, 255, 255,255));
            }
            else
                (sender as Microsoft.Phone.Controls.PhoneTextBox).Foreground = Application.Current.Resources["CherrySearchContentUnFocusedBrush"] as SolidColorBrush;
        }

        /// <summary>
        /// 初始化调用基类
        /// </summary>
        /// <param name="authorize"></param>
        public void Initialize(AuthorizeBase authorize)
        {
            this.authorizeBase = authorize;
        }

        public void Login()
        {
            // Both values are stored before validation, so UserName and Pwd hold the last attempt
            // even when it is rejected.
            this.UserName = phoneTxtUserNameOrEmail.Text;
            this.Pwd = txtLoginPwd.Password;
            // An empty username or password shows a toast and returns before the busy indicator
            // starts or any request is made.
            if (string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Pwd))
            {
                ToastPrompt.Show("用户名或密码不为空");
                return;
            }

            // This busy state is cleared only inside the login callback.
            GlobalIndicator.Instance.StartBusy("");
            //登录接口
            authorizeBase.Login(UserName, Pwd,
                (p) =>
                {
                    GlobalIndicator.Instance.StopBusy();
                    // Raising the event through the dispatcher puts subscribers on the UI thread.
                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                                                    {
                                                        // With no subscribers, the result is dropped.
                                                        if (GetTokenComplated != null)
                                                            GetTokenComplated(authorizeBase, p);
                                                    });
                });
        }
         
    }
}
