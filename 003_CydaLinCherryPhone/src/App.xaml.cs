/*
 * Application class for the phone app. It owns the root navigation frame and shared contexts for
 * session, settings, downloads and behavior, each created on first use. It loads settings and
 * session on launch or after a non-preserved activation, and saves them on deactivation or
 * closing. Navigation handlers track whether a session began on the main page or by a deep link.
 * After a reset relaunch, they cancel a repeated main-page navigation so its view model and back
 * stack are kept.
 */
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service;

namespace CydaLin.Cherry.Phone
{
    public partial class App : Application
    {
        /// <summary>
        /// Records how the current session first reached a page; set by the first New navigation
        /// and adjusted after relaunches in RootFrame_Navigating.
        /// </summary>
        private enum SessionType { None, Home, DeepLink }
        SessionType sessionType = SessionType.None;
        /// <summary>
        /// True between a Reset navigation and the next New navigation, marking that the running
        /// instance was relaunched.
        /// </summary>
        private bool wasRelaunched = false;

        public PhoneApplicationFrame RootFrame { get; private set; }
        private static SessionContext session;
        private static SettingsContext settings;
        private static DownloadContext downloader;
        private static BehaviorContext behavior;


        /// <summary>
        /// Each shared context below is created on first read and then reused by every caller;
        /// Session and Settings can also be replaced through their setters, while Downloader and
        /// Behavior cannot.
        /// </summary>
        public static SessionContext Session
        {
            get
            {
                return session ?? (session = new SessionContext());
            }
            set { session = value; }
        }

        public static SettingsContext Settings
        {
            get
            {
                return settings ?? (settings = new SettingsContext());
            }
            set
            {
                settings = value;
            }
        }

        public static DownloadContext Downloader
        {
            get { return downloader ?? (downloader = new DownloadContext()); }
        }

        public static BehaviorContext Behavior
        {
            get
            {
                return behavior ?? (behavior = new BehaviorContext());
            }
        }

        /// <summary>
        /// 判断是否是进入应用程序
        /// </summary>
        public static bool IsEnterApp { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public App()
        {
            IsEnterApp = true;
            // 全局异常处理程序。
            UnhandledException += Application_UnhandledException;
            InitializeComponent();
            InitializePhoneApplication();
            if (Debugger.IsAttached)
            {
                // 防止在调试时使手机进入锁定屏幕和关闭。
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        /// <summary>
        /// 应用程序Launching的代码
        /// </summary>
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            GlobalIndicator.Instance.Initialize(RootFrame);
            StatisticsContext.StartSession();
            //初始化配置
            Settings.Initialize();
            // InitFirstUse reads Settings.IsLoggedOn, so it has to follow Settings.Initialize;
            // favorites and theme load only after the first-use storage setup.
            InitFirstUse();
            Session.InitFavorite();
            ThemeHelper.LoadTheme();
        }

        /// <summary>
        /// 初始化首次使用
        /// </summary>
        private void InitFirstUse()
        {
            // Both flags default to false when never stored, so a fresh install runs both storage
            // initializers in this one call, in order; once a flag is written its initializer does
            // not run again.
            bool useOldVer = PersistData.GetValueOrDefault<bool>("cherry_has_used_1_0_0", false);
            bool useOldVer_3_1_0 = PersistData.GetValueOrDefault<bool>("cherry_has_used_3_1_0", false);
            // Recomputed on every launch: the user wizard is turned off when a saved user section
            // file exists or an account is logged on, and turned on otherwise.
            if (IsolatedStorageFileUtils.FileExists(Constants.Path_User_Section)
                || Settings.IsLoggedOn)
            {
                PersistData.AddOrUpdateValue("IsEnterUserWizard", false);
            }
            else
            {
                PersistData.AddOrUpdateValue("IsEnterUserWizard", true);
            }
            if (!useOldVer)
            {
                PersistData.AddOrUpdateValue("cherry_has_used_1_0_0", true);
                InitializerUtils.InitStorages();
            }
            if (!useOldVer_3_1_0)
            {
                PersistData.AddOrUpdateValue("cherry_has_used_3_1_0", true);
                InitializerUtils.InitStorages_3_1_0();
            }
        }

        /// <summary>
        /// 应用程序activated的代码
        /// </summary>
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            // 确保 UI 的重大更改未被挽回。
            if (!e.IsApplicationInstancePreserved)
            {
                // Runs only when the instance was not preserved, so in-memory state must be
                // rebuilt; unlike launch, the saved session is reloaded here, and any exception
                // while restoring is swallowed so activation still continues.
                StatisticsContext.StartSession();
                GlobalIndicator.Instance.Initialize(RootFrame);
                try
                {
                    Settings.Initialize();
                    Session.LoadSession();
                    Session.InitFavorite();
                    ThemeHelper.LoadTheme();
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// 应用程序正在Deactivated的代码
        /// </summary>
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            // Saving settings and session here lets a later non-preserved activation restore them
            // through LoadSession.
            Settings.Persist();
            Session.PersistSession();
        }

        /// <summary>
        /// 应用程序正在Closing的代码
        /// </summary>
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            // Closing saves settings but not the session, cleans up behavior data and stores the
            // exit time as DateTime ticks under LastExitTime.
            Settings.Persist();
            Behavior.CleanUp();
            PersistData.AddOrUpdateValue("LastExitTime", DateTime.Now.Ticks);
        }

        /// <summary>
        /// 导航失败的代码
        /// </summary>
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // 导航已失败；强行进入调试器
                Debugger.Break();
            }
        }

        /// <summary>
        /// 未处理的异常的代码
        /// </summary>
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // 发生未处理的异常; 强行进入调试器
                Debugger.Break();
            }
            // The exception is logged to statistics and the logger, but e.Handled is not set.
            StatisticsContext.LogError(e.ExceptionObject);
            Logger.Info("e.ExceptionObject.Message:" + e.ExceptionObject.Message);
            Logger.Info("e.ExceptionObject.StackTrace" + e.ExceptionObject.StackTrace);
        }

        #region Phone application initialization

        // 避免双重初始化
        private bool phoneApplicationInitialized = false;

        // 请勿向此方法中添加任何其他代码
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // 创建框架，但先不将它设置为 RootVisual；这允许初始
            // 导航发生，然后才会呈现它。
            RootFrame = new TransitionFrame();
            // This handler sets RootVisual after the first completed navigation and then detaches
            // itself, so the frame is shown only once it has content.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // 处理导航故障
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // 确保我们未再次初始化
            RootFrame.Navigated += CheckForResetNavigation;
            RootFrame.Navigating += RootFrame_Navigating;
            phoneApplicationInitialized = true;
        }

        // 请勿向此方法中添加任何其他代码
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // 将 RootVisual 设置为允许呈现应用程序。
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // 取消向 Navigated 事件添加的事件处理程序
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        /// <summary>
        /// A Reset arms ClearBackStackAfterReset for the next Navigated event; RootFrame_Navigating
        /// can disarm it first when it cancels the follow-up main-page navigation.
        /// </summary>
        private void CheckForResetNavigation(object sender, NavigationEventArgs e)
        {
            // 如果应用程序已收到“重置”导航，则需要检查
            // 在将来的“加载”导航中进行。在这种情况下，请清除
            // 后堆栈。
            if (e.NavigationMode == System.Windows.Navigation.NavigationMode.Reset)
                RootFrame.Navigated += ClearBackStackAfterReset;
        }

        private void ClearBackStackAfterReset(object sender, NavigationEventArgs e)
        {
            // 取消向 Navigated 事件添加的事件处理程序。
            RootFrame.Navigated -= ClearBackStackAfterReset;

            // 只清除“新建”(前进)导航的后堆栈。
            if (e.NavigationMode != System.Windows.Navigation.NavigationMode.New)
            {
                // Any mode other than New leaves the back stack as it is; the handler is already
                // detached, so it acts on one navigation only.
                return;
            }

            // 为 UI 一致性而清除后堆栈。
            while (RootFrame.RemoveBackEntry() != null) ;
        }
        #endregion

        /// <summary>
        /// Example: a session begun on the main page gets a Reset and then a New navigation to
        /// /MainPage.xaml; that New is cancelled and the page kept. Had the session begun by deep
        /// link, the same New switches sessionType to Home and goes ahead.
        /// </summary>
        private void RootFrame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // Determine how this session was started on its first new navigation
            if (sessionType == SessionType.None &&
                e.NavigationMode == System.Windows.Navigation.NavigationMode.New)
            {
                // Only a URI matching one of the two patterns sets the origin; any other URI
                // leaves it None, so a later New navigation can still set it.
                if (e.Uri.ToString().Contains("DeepLink=true"))
                {
                    sessionType = SessionType.DeepLink;
                }
                else if (e.Uri.ToString().Contains("/MainPage.xaml"))
                {
                    sessionType = SessionType.Home;
                }
            }

            // If a fresh instance of the app was created,
            // remember that this is a relaunch
            if (e.NavigationMode == System.Windows.Navigation.NavigationMode.Reset)
            {
                wasRelaunched = true;
                return;
            }

            if (e.NavigationMode == System.Windows.Navigation.NavigationMode.New && wasRelaunched)
            {
                wasRelaunched = false; // We are no longer in a relaunch
                if (e.Uri.ToString().Contains("DeepLink=true"))
                {
                    sessionType = SessionType.DeepLink;
                    return;
                }
                // If we are navigating back to the MainPage after it was relaunched,
                // Cancel the navigation to retain the MainPage view model, and reset navigation
                if (e.Uri.ToString().Contains("/MainPage.xaml"))
                {
                    if (sessionType == SessionType.DeepLink)
                    {
                        sessionType = SessionType.Home;
                        return;
                    }
                    // Cancelling keeps the current main page, ResetNavigating brings the view
                    // model into line with it, and detaching ClearBackStackAfterReset stops the
                    // back-stack wipe armed by the Reset.
                    e.Cancel = true; // Cancel the navigation
                    ViewModelLocator.Instance.ResetNavigating(); // Update viewModel to match what the user sees
                    RootFrame.Navigated -= ClearBackStackAfterReset; // Don't allow a source reset which normally would follow
                }
            }
        }
    }

}
