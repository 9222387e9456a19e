/*
 * Binds a third-party account. It reads AuthorizeType and an optional IsLogin from the query
 * string and picks the matching authorizer. Then it hosts either a user name and password control
 * with a submit button, or an OAuth control. When a token is reported, most providers store it
 * through App.Settings.InitializeSocial, while Renren, Sina Weibo and Tencent Weibo send it to the
 * server as a social login or as a new linked section. BindComplete shows a toast and then
 * navigates back.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.OpenAPI;
using CydaLin.Cherry.OpenAPI.Common;
using CydaLin.Cherry.OpenAPI.UserControls;
using CydaLin.Cherry.Phone.Controls;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.Settings;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Controls;
using Section = CydaLin.Cherry.Service.Models.Section;

namespace CydaLin.Cherry.Phone
{
    public partial class OpenAccountLogin : PhoneApplicationPage
    {
        private AuthorizeType authorizeType;
        /// <summary>
        /// This is set only for Instapaper, HuaBan and Pocket. It selects OauthLoginControl and the
        /// submit button instead of OAuthControl, and it suppresses the date warning on load.
        /// </summary>
        private bool isPwdAuthorize;
        /// <summary>
        /// When true, Renren, Sina and Tencent tokens log the user in instead of adding a linked
        /// section, and BindComplete removes one extra back entry.
        /// </summary>
        private bool isLogin;
        /// <summary>
        /// This guards OnNavigatedTo, so returning to this page later does not build and add a
        /// second auth control.
        /// </summary>
        private bool isInitialize;
        private OAuthControl oControl;
        private OauthLoginControl olControl;
        private ApplicationBarIconButton submitAppBarButton;
        public OpenAccountLogin()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(OpenAccountLogin_Loaded);
        }

        private void OpenAccountLogin_Loaded(object sender, RoutedEventArgs e)
        {
            // The date warning appears only for OAuth providers. isPwdAuthorize is already set at
            // this point because OnNavigatedTo runs before Loaded.
            if (!isPwdAuthorize)
            {
                ToastPrompt.Show("绑定前请确保系统日期设置正确");
            }
        }

        /// <summary>
        /// 页面从历史导航堆栈中被移除时
        /// </summary>
        protected override void OnRemovedFromJournal(JournalEntryRemovedEventArgs e)
        {
            // Removing the hosted control and nulling both references lets the auth controls and
            // their event subscriptions be released.
            ContentPanel.Children.Clear();
            olControl = null;
            oControl = null;
            base.OnRemovedFromJournal(e);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if (isInitialize)
                return;
            isInitialize = true;
            if (NavigationContext.QueryString.ContainsKey("AuthorizeType"))
            {
                if (NavigationContext.QueryString.ContainsKey("IsLogin"))
                {
                    // IsLogin is read as an integer where 0 means false and any other number means
                    // true. A non-numeric value makes TryParse output 0, so "abc" gives false.
                    // Only "-1" or a missing key leaves isLogin at false.
                    int tmp=-1;
                    Int32.TryParse(NavigationContext.QueryString["IsLogin"], out tmp);
                    if (tmp != -1)
                    {
                        isLogin = (tmp == 0 ? false : true);
                    }
                }
                // The parse ignores case, so "sinaweibo" matches SinaWeibo. A string that names no
                // AuthorizeType member throws here.
                authorizeType = (AuthorizeType)Enum.Parse(typeof(AuthorizeType), NavigationContext.QueryString["AuthorizeType"], true);
                AuthorizeBase authorize = null;
                switch (authorizeType)
                {
                    case AuthorizeType.TencentWeibo:
                        lblTitle.Text = "绑定腾讯微博";
                        authorize = new TencentAuthorize();
                        break;
                    case AuthorizeType.SinaWeibo:
                        lblTitle.Text = "绑定新浪微博";
                        authorize = new SinaAuthorize();
                        break;
                    case AuthorizeType.Renren:
                        lblTitle.Text = "绑定人人网";
                        authorize = new RenrenAuthorize();
                        break;
                    case AuthorizeType.YinXiang:
                        lblTitle.Text = "绑定印象笔记";
                        authorize = new YinXiangAuthorize();
                        break;
                    case AuthorizeType.Evernote:
                        lblTitle.Text = "绑定Evernote International";
                        authorize = new EvernoteAuthorize();
                        break;
                    case AuthorizeType.YouDaoNote:
                        lblTitle.Text = "绑定有道云笔记";
                        authorize = new YouDaoAuthorize();
                        break;
                    case AuthorizeType.DouBanBroadcast:
                        lblTitle.Text = "绑定豆瓣广播";
                        authorize = new DouBanAuthorize();
                        break;
                    case AuthorizeType.GoogleReader:
                        lblTitle.Text = "绑定Google Reader\n(服务可能不稳定)";
                        var gr = new GoogleReaderAuthorize();
                        // Only the Google Reader authorizer has IsHtmlGetToken set before it is
                        // handed to the control.
                        gr.IsHtmlGetToken = true;
                        authorize = gr;
                        break;
                    case AuthorizeType.Instapaper:
                        // These three providers take a user name and password, so they set
                        // isPwdAuthorize for the branch below.
                        isPwdAuthorize = true;
                        lblTitle.Text = "绑定Instapaper";
                        authorize = new InstapaperAuthorize();
                        break;
                    case AuthorizeType.HuaBan:
                        isPwdAuthorize = true;
                        lblTitle.Text = "绑定花瓣网";
                        authorize = new HuaBanAuthorize();
                        break;
                    case AuthorizeType.Pocket:
                        isPwdAuthorize = true;
                        lblTitle.Text = "绑定Pocket";
                        authorize = new PocketAuthorize();
                        break;
                }
                if (isPwdAuthorize)
                {
                    olControl = new OauthLoginControl();
                    olControl.Margin = new Thickness(12, 24, 12, 0);
                    ContentPanel.Children.Add(olControl);
                    // The completion handler is attached after Initialize. The app bar is built
                    // only in this branch because its button calls olControl.Login.
                    olControl.Initialize(authorize);
                    olControl.GetTokenComplated += new EventHandler<GetTokenComplatedArgs>(olControl_GetTokenComplated);
                    InitializeAppBar();
                }
                else
                {
                    oControl = new OAuthControl();
                    ContentPanel.Children.Add(oControl);
                    oControl.Initialize(authorize);
                    oControl.GetTokenComplated += new EventHandler<GetTokenComplatedArgs>(oControl_GetTokenComplated);
                }
            }
            base.OnNavigatedTo(e);
        }

        void olControl_GetTokenComplated(object sender, GetTokenComplatedArgs e)
        {
            if (e.Status == AuthorizeStatus.Success)
            {
                // This handler branches on the sender's type rather than on authorizeType.
                if (sender is InstapaperAuthorize) //是不是Instapaper
                {
                    // Instapaper and Pocket store the entered user name and password. HuaBan
                    // instead stores the access token, refresh token and token type from its token
                    // object.
                    App.Settings.InitializeSocial(ThirdPartyBindType.Instapaper, olControl.UserName, olControl.Pwd);
                }
                else if (sender is HuaBanAuthorize)
                {
                    HuaBanAccessToken token = e.Token as HuaBanAccessToken;
                    App.Settings.InitializeSocial(ThirdPartyBindType.HuaBan, token.Access_Token, token.RefreshToken, token.TokenType);
                }
                else if (sender is PocketAuthorize)
                {
                    App.Settings.InitializeSocial(ThirdPartyBindType.Pocket, olControl.UserName, olControl.Pwd);
                }
                BindComplete("授权成功");
                return;
            }
            // On failure the page stays open, so the user can correct the input and submit again.
            ToastPrompt.Show(e.ErrorMsg);
        }

        private void oControl_GetTokenComplated(object sender, GetTokenComplatedArgs e)
        {
            if (e.Status == AuthorizeStatus.Success)
            {   //授权成功
                // Only these three providers go through the server; every other provider below
                // stores its token locally.
                if (authorizeType == AuthorizeType.Renren || authorizeType == AuthorizeType.SinaWeibo || authorizeType == AuthorizeType.TencentWeibo)
                {
                    string showMsg = string.Empty;
                    // Renren is only a starting value; each of the three branches below assigns
                    // its own type.
                    Service.Models.SectionType sectionType = Service.Models.SectionType.Renren;
                    string access_token = string.Empty, secret = string.Empty;
                    if (authorizeType == AuthorizeType.TencentWeibo)
                    {
                        sectionType = Service.Models.SectionType.TecentWeibo;
                        // Tencent supplies a token and secret pair. Sina and Renren pass only
                        // Access_Token, which leaves secret empty.
                        OpenAPI.TencentAccessToken tencentToken = e.Token as TencentAccessToken;
                        access_token = tencentToken.OauthToken;
                        secret = tencentToken.OauthTokenSecret;
                        showMsg = "腾讯微博";
                    }
                    else if (authorizeType == AuthorizeType.SinaWeibo)
                    {
                        sectionType = Service.Models.SectionType.SinaWeibo;
                        access_token = e.Token.Access_Token;
                        showMsg = "新浪微博";
                    }
                    else if (authorizeType == AuthorizeType.Renren)
                    {
                        sectionType = Service.Models.SectionType.Renren;
                        access_token = e.Token.Access_Token;
                        showMsg = "人人网";
                    }
                    if (isLogin)
                    {
                        SocialLogin(sectionType, showMsg, access_token, secret);
                    }
                    else
                    {
                        // When not logging in, the token is posted as a new linked section. The
                        // enum is sent as its integer value written as a decimal string.
                        AddSectionBundle bundle = new AddSectionBundle() { SectionType = ((int)sectionType).ToString(), Secret = access_token, SecretKey = secret };
                        AddSectionHttpTask addSectionTask = new AddSectionHttpTask(bundle);
                        addSectionTask.Completed += new EventHandler<Service.Async.CompleteEventArgs<System.Collections.ObjectModel.ObservableCollection<Service.Models.Section>>>(addSectionTask_Completed);
                        addSectionTask.Execute();
                    }
                }
                else if (authorizeType == AuthorizeType.YinXiang) //印象笔记
                {
                    App.Settings.InitializeSocial(ThirdPartyBindType.YinXiang, e.Token.Access_Token);
                    BindComplete("授权成功");
                }
                else if (authorizeType == AuthorizeType.Evernote) //Evernote
                {
                    App.Settings.InitializeSocial(ThirdPartyBindType.Evernote, e.Token.Access_Token);
                    BindComplete("授权成功");
                }
                else if (authorizeType == AuthorizeType.DouBanBroadcast) //豆瓣广播
                {
                    App.Settings.InitializeSocial(ThirdPartyBindType.DouBanBroadcast, e.Token.Access_Token);
                    BindComplete("授权成功");
                }
                else if (authorizeType == AuthorizeType.YouDaoNote)//有道云笔记
                {
                    App.Settings.InitializeSocial(ThirdPartyBindType.YouDaoNote, e.Token.Access_Token);
                    BindComplete("授权成功");
                }
                else if (authorizeType == AuthorizeType.GoogleReader)
                {
                    App.Settings.InitializeSocial(ThirdPartyBindType.GoogleReader, e.Token.Access_Token);
                    BindComplete("授权成功");
                }
            }
            else
            {
                string action = string.Empty;
                // The Others status gets a plain failure message. Every other non-success status
                // adds a hint to try again later.
                if (e.Status == AuthorizeStatus.Others)
                {
                    action = "授权失败";
                }
                else
                {
                    action = "授权失败,请稍后再试";
                }
                ToastPrompt.Show(action, () =>
                {
                    // The page goes back only while this page is still the current one, so a late
                    // toast callback cannot move the user off some other page.
                    if (NavigationService.CanGoBack && ThemeHelper.GetCurrentPageSource().Contains("/OpenAccountLogin.xaml"))
                    {
                        NavigationService.GoBack();
                    }
                });
            }
        }

        /// <summary>
        /// 添加关联频道完成
        /// </summary>
        void addSectionTask_Completed(object sender, Service.Async.CompleteEventArgs<System.Collections.ObjectModel.ObservableCollection<Service.Models.Section>> e)
        {
            // Only the first returned section is used. A null or empty result counts as failure.
            if (e.Result != null && e.Result.Count > 0)
            {
                // The section is stored in settings, made the user's own section and persisted
                // before the page goes back.
                App.Settings.InitializeSocial(e.Result[0], true);
                UserSectionHelper.Instance.SetUserSection(e.Result[0]);
                UserSectionHelper.Instance.PersistUserSection();
                BindComplete("授权成功");
            }
            else
            {
                ToastPrompt.Show("授权失败,请稍后重试");
            }
        }

        private void BindComplete(string showMsg)
        {
            ToastPrompt.Show(showMsg, () =>
            {
                if (ThemeHelper.GetCurrentPageSource().Contains("/OpenAccountLogin.xaml")
                    && NavigationService.CanGoBack)
                {
                    // After a login the page that opened this one is removed from the back stack
                    // as well. GoBack then lands one page further back.
                    if (isLogin)
                    {
                        NavigationService.RemoveBackEntry();
                    }
                    NavigationService.GoBack();
                }
            });
        }

        /// <summary>
        /// The social token is exchanged for an app account. On success the provider's section
        /// becomes the user's own, and sections and favourites are synced.
        /// </summary>
        public void SocialLogin(Service.Models.SectionType sectionType, string sectionTitle, string accessToken, string accessSecret)
        {
            SocialLoginBundle bundle = new SocialLoginBundle()
            {
                Secret = accessToken,
                SecretKey = accessSecret,
                SectionType = ((int)sectionType).ToString()
            };
            SNSLoginHttpTask snsLoginTask = new SNSLoginHttpTask(bundle);
            snsLoginTask.Completed += (obj, result) =>
            {
                if (result.Result != null)
                {
                    // BindComplete is called first, and the account and sync work below then
                    // continues in the same handler.
                    BindComplete("登录成功,正在同步频道及收藏");
                    // The section for the social network combines the server's IDs with the
                    // display name passed in as sectionTitle.
                    Section snsSection = new Section()
                    {
                        Title = sectionTitle,
                        SectionID = result.Result.SnsSectionID,
                        SectionType = result.Result.SnsSectionType
                    };
                    // The account is saved and persisted before the section is set, persisted and
                    // synced. Favourites are synced last.
                    App.Settings.Account = result.Result;
                    App.Settings.Persist();
                    ViewModelLocator.Instance.MainVM.IsJustLogined = true;
                    UserSectionHelper.Instance.SetUserSection(snsSection);//将频道设置成为自己的结点
                    UserSectionHelper.Instance.PersistUserSection();
                    UserSectionHelper.Instance.SyncUserSection(SectionSyncType.Login, true);//手动同步频道

                    App.Session.LoginSyncFavorites(null);//同步收藏
                }
                else
                {
                    ToastPrompt.Show("登录失败,请重试");
                }
            };
            // A Faulted result is reported as a network problem. A null Result in Completed is
            // reported as a plain login failure.
            snsLoginTask.Faulted += (sender, e) =>
            {
                ToastPrompt.Show("登录失败,请检查网络");
            };
            snsLoginTask.Execute();
        }

        private void InitializeAppBar()
        {
            // The bar is built only once; a later call keeps the existing bar and button.
            if (ApplicationBar == null)
            {
                ApplicationBar = new ApplicationBar()
                {
                    Mode = ApplicationBarMode.Default,
                };
                submitAppBarButton = new ApplicationBarIconButton(new Uri("/Assets/Images/appbar.check.rest.png", UriKind.Relative));
                submitAppBarButton.Text = "提交";
                submitAppBarButton.Click += (sender, e) =>
                {
                    // The button submits only for password providers, the only case where
                    // olControl is created.
                    if (isPwdAuthorize)
                    {
                        olControl.Login();
                    }
                };
                this.ApplicationBar.Buttons.Add(submitAppBarButton);
            }
        }

        ~OpenAccountLogin()
        {
        }
    }
}
