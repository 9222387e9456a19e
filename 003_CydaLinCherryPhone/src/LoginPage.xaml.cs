/*
 * Login and registration page. A pivot holds both forms, and one check button in the app bar
 * submits whichever form the pivot selects. Each submit validates the input and sends an HTTP
 * task, disabling the button and the social-login panel until Completed or Faulted re-enables
 * them. On success the account is stored and persisted, user sections and favorites are synced,
 * and a toast callback returns to the previous page. Opened with IsOnlyLogin=1, the pivot is
 * locked and the channel-merge prompt is skipped.
 */
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.Params;

namespace CydaLin.Cherry.Phone
{
    public partial class LoginPage : PhoneApplicationPage
    {
        /// <summary>
        /// Chooses what the submit button does; set only by Pivot_SelectionChanged, where index 0
        /// means login and any other index means register.
        /// </summary>
        bool isLogin = false;
        /// <summary>
        /// True only when the query string has IsOnlyLogin equal to 1; a missing key or any other
        /// value gives false.
        /// </summary>
        bool isOnlyLogin = false;
        /// <summary>
        /// Created in InitAppBar on Loaded, so it can still be null when DisableSubmit or
        /// EnableSubmit runs; both check for that.
        /// </summary>
        ApplicationBarIconButton submitButton;
        public LoginPage()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(AccountPage_Loaded);
            MaskPanel.DataContext = App.Settings;
        }

        void AccountPage_Loaded(object sender, RoutedEventArgs e)
        {
            InitAppBar();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if (NavigationContext.QueryString.Keys.Contains("IsOnlyLogin") && NavigationContext.QueryString["IsOnlyLogin"] == "1")
            {
                isOnlyLogin = true;
                PivotMain.IsLocked = true;
            }
            else
            {
                isOnlyLogin = false;
            }
            StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);
        }

        private void OnLogin()
        {
            // Both fields are trimmed, so input of only spaces counts as empty and is rejected
            // below.
            string keyOrEmail = phoneTxtUserNameOrEmail.Text.Trim();
            string password = txtLoginPwd.Password.Trim();
            if (string.IsNullOrEmpty(keyOrEmail))
            {
                ToastPrompt.Show("用户名或邮箱不能为空");
                return;
            }
            if (string.IsNullOrEmpty(password))
            {
                ToastPrompt.Show("密码不能为空");
                return;
            }

            bool isUploadSection = false;
            // In only-login mode the user is not asked and existing channels are not uploaded;
            // otherwise pressing OK on the prompt makes the login sync upload them.
            if (!isOnlyLogin)
            {
                MessageBoxResult mbResult = MessageBox.Show("是否将现有频道合并至你的星河帐号？", "登录", MessageBoxButton.OKCancel);
                isUploadSection = (mbResult == MessageBoxResult.OK);
            }

            UserLoginBundle loginBundle = new UserLoginBundle() { UserName = keyOrEmail, Password = password };
            var userLoginHttpTask = new UserLoginHttpTask(loginBundle);
            userLoginHttpTask.Completed += (sender, e) =>
            {
                EnableSubmit();
                // A null result is taken as wrong credentials, while Faulted covers network
                // failure; both paths re-enable the submit controls.
                if (e.Result != null)
                {
                    ToastPrompt.Show("登录成功,正在同步频道及收藏", SubmitComplate);
                    // The account is stored and persisted before section and favorites sync start;
                    // IsJustLogined is set only on this login path, not after registering.
                    App.Settings.Account = e.Result;
                    App.Settings.Persist();
                    UserSectionHelper.Instance.SyncUserSection(SectionSyncType.Login, isUploadSection);
                    App.Session.LoginSyncFavorites(null);
                    ViewModelLocator.Instance.MainVM.IsJustLogined = true;
                }
                else
                {
                    ToastPrompt.Show("用户名或密码错误");
                }
            };
            userLoginHttpTask.Faulted += (sender, e) =>
            {
                ToastPrompt.Show("登录失败,请检查网络");
                EnableSubmit();
            };
            userLoginHttpTask.Execute();
            DisableSubmit();
            StatisticsContext.LogEvent(StatisticsContext.EventOtherOnUserLogin);
        }

        private void OnRegister()
        {
            string email = phoneTxtRegEmail.Text;
            string name = phoneTxtRegUserName.Text;
            string pwd = txtRegPwd.Password;

            string strVerifyStatement = string.Empty;
            // The validators short-circuit, so only the first failing one writes its message into
            // strVerifyStatement: a valid name with a bad email shows the email message and the
            // password is never checked. Registration fields are not trimmed.
            if (!TextUtils.IsValidUserName(name, ref strVerifyStatement) ||
                !TextUtils.IsValidEmail(email, ref strVerifyStatement) ||
                !TextUtils.IsValidPwd(pwd, ref strVerifyStatement))
            {
                ToastPrompt.Show(strVerifyStatement);
                return;
            }

            UserRegisterBundle registerBundle = new UserRegisterBundle() { Email = email, NickName = name, Password = pwd };
            var userRegisterHttpTask = new UserRegisterHttpTask(registerBundle);
            userRegisterHttpTask.Completed += (sender, e) =>
            {
                EnableSubmit();
                if (e.Result != null)
                {
                    // A non-null result can still report failure, in which case the server's own
                    // message is shown; a null result shows the generic failure text.
                    if (e.Result.IsSuccessed)
                    {
                        ToastPrompt.Show("注册成功", SubmitComplate);
                        App.Settings.Account = e.Result.Account;
                        App.Settings.Persist();
                        // Registration always uploads existing sections, without the prompt that
                        // login uses.
                        UserSectionHelper.Instance.SyncUserSection(SectionSyncType.Register, true);
                        App.Session.LoginSyncFavorites(null);
                    }
                    else
                    {
                        ToastPrompt.Show(e.Result.Message);
                    }
                }
                else
                {
                    ToastPrompt.Show("注册失败");
                }
            };
            userRegisterHttpTask.Faulted += (sender, e) =>
            {
                ToastPrompt.Show("注册失败");
                EnableSubmit();
            };
            DisableSubmit();
            userRegisterHttpTask.Execute();
        }

        private void DisableSubmit()
        {
            if (submitButton != null)
            {
                submitButton.IsEnabled = false;
            }
            // Also blocks taps on the social-login panel so no second login can start while a
            // request is pending.
            spSocialLogin.IsHitTestVisible = false;
        }

        private void EnableSubmit()
        {
            if (submitButton != null)
            {
                submitButton.IsEnabled = true;
            }
            spSocialLogin.IsHitTestVisible = true;
        }

        private void SubmitComplate()
        {
            // Goes back only if the login page is still current and has a back entry, so a toast
            // that finishes after the user has left does nothing.
            if (ThemeHelper.GetCurrentPageSource().Contains("LoginPage.xaml") && NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }

        private void Pivot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (PivotMain.SelectedIndex == 0)
            {
                isLogin = true;
            }
            else
            {
                isLogin = false;
            }
        }

        private void btnSinaLogin_Click(object sender, RoutedEventArgs e)
        {
            StatisticsContext.LogEvent(StatisticsContext.EventOtherOnUserLogin);
            // The three social buttons differ only in the AuthorizeType value appended to the
            // query, which is concatenated as the enum member's name.
            NavigationService.Navigate(new Uri("/OpenAccountLogin.xaml?IsLogin=1&AuthorizeType=" + OpenAPI.Common.AuthorizeType.SinaWeibo, UriKind.Relative));
        }

        private void btnTencentLogin_Click(object sender, RoutedEventArgs e)
        {
            StatisticsContext.LogEvent(StatisticsContext.EventOtherOnUserLogin);
            NavigationService.Navigate(new Uri("/OpenAccountLogin.xaml?IsLogin=1&AuthorizeType=" + OpenAPI.Common.AuthorizeType.TencentWeibo, UriKind.Relative));
        }

        private void btnRenrenLogin_Click(object sender, RoutedEventArgs e)
        {
            StatisticsContext.LogEvent(StatisticsContext.EventOtherOnUserLogin);
            NavigationService.Navigate(new Uri("/OpenAccountLogin.xaml?IsLogin=1&AuthorizeType=" + OpenAPI.Common.AuthorizeType.Renren, UriKind.Relative));
        }

        #region appBar
        public void InitAppBar()
        {
            // The bar and its button are built only once; later Loaded events only refresh the
            // foreground color, so a changed luminance setting takes effect when the page loads
            // again.
            if (ApplicationBar == null)
            {
                ApplicationBar = new ApplicationBar();
                ApplicationBar.Buttons.Clear();
                ApplicationBar.MenuItems.Clear();
                //------------------------------------------
                submitButton = new ApplicationBarIconButton(new Uri("/Assets/Images/appbar.check.rest.png", UriKind.Relative));
                submitButton.Text = "确定";
                submitButton.Click += (sender, e) =>
                {
                    if (isLogin)
                    {
                        OnLogin();
                    }
                    else
                    {
                        OnRegister();
                    }
                };
                ApplicationBar.Buttons.Add(submitButton);
                //------------------------------------------
                ApplicationBar.Opacity = 0.99;
                // Alpha 255 - 51 = 204 gives a black background at about 80% opacity.
                ApplicationBar.BackgroundColor = Color.FromArgb(255 - 51, 0, 0, 0);
            }
            // The foreground inverts the luminance setting on all three channels: a Luminance of
            // 40 gives RGB 215, 215, 215.
            ApplicationBar.ForegroundColor = Color.FromArgb(255, (byte)(255 - App.Settings.Basic.Luminance), (byte)(255 - App.Settings.Basic.Luminance), (byte)(255 - App.Settings.Basic.Luminance));
        }
        #endregion

        private void phoneTxt_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is PasswordBox)
            {
                PasswordBox passWord = sender as PasswordBox;
                passWord.Foreground = Application.Current.Resources["CherrySearchContentFocusedBrush"] as SolidColorBrush;
                // Hint labels are matched by control name, so each password box must keep its XAML
                // name for its hint to hide.
                if (passWord.Name.Equals("txtLoginPwd"))
                {
                    lblLoginPwdHint.Visibility = Visibility.Collapsed;
                }
                else if (passWord.Name.Equals("txtRegPwd"))
                {
                    lblRegPwdHint.Visibility = Visibility.Collapsed;
                }
                passWord.Background = Application.Current.Resources["CherrySearchBackgroundFocusedBrush"] as SolidColorBrush;
            }
            else if (sender is PhoneTextBox)
            {
                // Text boxes only switch foreground brushes; they have no hint label or background
                // change here.
                PhoneTextBox passWord = sender as PhoneTextBox;
                passWord.Foreground = Application.Current.Resources["CherrySearchContentFocusedBrush"] as SolidColorBrush;
            }
        }

        private void phoneTxt_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is PasswordBox)
            {
                PasswordBox passWord = sender as PasswordBox;
                passWord.Foreground = Application.Current.Resources["CherrySearchContentUnFocusedBrush"] as SolidColorBrush;
                // The hint comes back only when the box is left empty; the background is reset to
                // white at alpha 51, about 20% opacity, rather than to a resource brush.
                if (passWord.Password.Length == 0)
                {
                    if (passWord.Name.Equals("txtLoginPwd"))
                    {
                        lblLoginPwdHint.Visibility = Visibility.Visible;
                    }
                    else if (passWord.Name.Equals("txtRegPwd"))
                    {
                        lblRegPwdHint.Visibility = Visibility.Visible;
                    }
                }
                passWord.Background = new SolidColorBrush(Color.FromArgb(51, 255, 255, 255));
            }
            else if (sender is PhoneTextBox)
            {
                PhoneTextBox passWord = sender as PhoneTextBox;
                passWord.Foreground = Application.Current.Resources["CherrySearchContentUnFocusedBrush"] as SolidColorBrush;
            }
        }
    }
}
