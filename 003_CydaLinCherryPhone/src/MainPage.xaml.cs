/*
 * Hosts the app's home screen and decides at startup whether it shows the user wizard, the cover
 * control or the section content. Sections appear either in a grouped LongListSelector (list mode)
 * or in a three-slot ScrollContent pager (tile mode). A horizontal slide animation swaps one for
 * the other. Most state lives on ViewModelLocator.Instance.MainVM: IsListModeSection picks the
 * container, CurrentSwitchModel tracks which overlay is active, and IsNeedInitializeSection marks
 * that a rebuild is pending. The persisted "IsEnterUserWizard" flag and the "MainPageTombstoned"
 * tombstone key carry decisions across launches, and lifecycle overrides pause, restart or tear
 * down the cover, bottom bar and subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.ComponentModel;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Phone.Controls;
using Windows.Foundation;
using Microsoft.Phone.Net.NetworkInformation;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Phone.Resources;
using CydaLin.Cherry.Controls;
using System.Windows.Threading;
using Microsoft.Phone.Tasks;
using CydaLin.Cherry.Framework.Messages;
namespace CydaLin.Cherry.Phone
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Threshold used in gridMainPage_ManipulationCompleted against swipe speeds in translation
        /// units per second: the horizontal speed must exceed it and the absolute vertical speed
        /// must stay below it.
        /// </summary>
        private const double TILE_MODE_SWITCH_MILLISECOND = 300.0;

        /// <summary>
        /// Guards the one-time offline toast or behavior upload in InitializeSectionsUI; set on the
        /// first pass and never reset by this page.
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// Null whenever no cover is on screen; created by InitializeCoverUI and removed by
        /// ClearCoverControl, so every handler null-checks it first.
        /// </summary>
        private CoverControl coverControl;
        private UserWizard userWizard;

        #region About switch
        /// <summary>
        /// These gesture fields are static, so they are shared by every MainPage instance; they
        /// carry state from ManipulationStarted through ManipulationDelta to ManipulationCompleted.
        /// </summary>
        private static double X;//横坐标偏移量
        private static double Y; //纵坐标偏移量
        /// <summary>
        /// Stays false for a touch with no movement, so ManipulationCompleted ignores taps.
        /// </summary>
        private static bool isDeltaed;
        private static DateTime StartTime;//开始时间
        private static DateTime EndTime;//结束时间
        #endregion

        //list mode
        private LongListSelector llsListMode;

        //tile mode
        private ScrollContent scTileMode;
        /// <summary>
        /// Created lazily by UpdatePageIndicator and removed with the pager by ClearCVControl.
        /// </summary>
        private PageIndicator indicator;

        /// <summary>
        /// InitializeComponent must run before InitializeUI because InitializeUI uses named XAML
        /// elements such as bottomBar, progressBar and spContent; Registe runs before it so
        /// messages are received from the start.
        /// </summary>
        public MainPage()
        {

            InitializeComponent();

            Registe();

            this.Loaded += MainPage_Loaded;
            PhoneApplicationService.Current.Deactivated += Current_Deactivated;

            UserSectionHelper.Instance.UserSectionsReSeted += Instance_UserSectionsReSeted;

            InitializeUI();
        }

        private void Registe()
        {
            // After logout, the persisted flag is set back to true so a later launch also opens
            // the wizard; the cover is removed and the wizard is inserted in its place.
            Messenger.Default.Register<bool>(this, "MsgLogoutComplate", p =>
            {
                PersistData.AddOrUpdateValue("IsEnterUserWizard", true);
                ClearCoverControl();
                ViewModelLocator.Instance.MainVM.CurrentSwitchModel = SwitchModel.UserWizard;
                InitializeUserWizardUI();
            });

            // Any section change message forces a full rebuild, bypassing the
            // IsNeedInitializeSection check.
            Messenger.Default.Register<bool>(this, "MsgUserSectionChanged", p =>
            {
                this.InitializeSectionsUI(true);
            });
        }

        /// <summary>
        /// Counterpart of Registe, called from OnRemovedFromJournal so the messenger no longer
        /// reaches this page.
        /// </summary>
        private void UnRegiste()
        {
            Messenger.Default.Unregister<bool>(this, "MsgLogoutComplate");
            Messenger.Default.Unregister<bool>(this, "MsgUserSectionChanged");
        }

        /// <summary>
        /// Builds the container for the current mode first, then picks the overlay. If a theme was
        /// just set, overlays are skipped and sections load at once; the early return also skips
        /// the tombstone check. Otherwise the persisted flag defaults to true, so a first run with
        /// nothing stored shows the wizard, and later runs show the cover.
        /// </summary>
        private void InitializeUI()
        {
            bottomBar.StateChanged += bottomBar_StateChanged;
            mainPageBottomBar.SectionModeChanged += mainPageBottomBar_SectionModeChanged;

            progressBar.AnimationStyle = Controls.AnimationStyle.BusyOne;

            if (ViewModelLocator.Instance.MainVM.IsListModeSection)
            {
                InitializeListModeUI();
            }
            else
            {
                InitializeTileModeUI();
            }

            if (ThemeHelper.IsThemeSeted)
            {
                ClearCoverControl();
                this.InitializeSectionsUI(true);
                return;
            }
            else
            {
                bool r = PersistData.GetValueOrDefault<bool>("IsEnterUserWizard", true);

                if (r)
                {
                    ViewModelLocator.Instance.MainVM.CurrentSwitchModel = SwitchModel.UserWizard;
                    InitializeUserWizardUI();
                }
                else
                {
                    ViewModelLocator.Instance.MainVM.CurrentSwitchModel = SwitchModel.Cover;
                    InitializeCoverUI(false);
                }
            }
            // Current_Deactivated saves this key as true, so after a resume the VM flag is raised
            // and a later non-forced InitializeSectionsUI call (for example from the cover
            // finishing) actually rebuilds.
            if (Tombstoning.Load("MainPageTombstoned", false))
            {
                ViewModelLocator.Instance.MainVM.IsNeedInitializeSection = true;
            }
        }

        /// <summary>
        /// Returns early unless the VM flag is set or the caller forces a rebuild. The first pass
        /// that gets through shows an offline toast when no network is available, and otherwise
        /// uploads behavior data. The rebuild itself is queued on the dispatcher after the progress
        /// bar starts, so it runs after the current call returns and checks the flags again at that
        /// point.
        /// </summary>
        private void InitializeSectionsUI(bool isMustInitialize = false)
        {
            if (!ViewModelLocator.Instance.MainVM.IsNeedInitializeSection && !isMustInitialize)
            {
                return;
            }
            if (!isInitialized)
            {
                isInitialized = true;
                if (!PhoneInfoHelper.IsNetworkAvailable())
                {
                    ToastPrompt.Show("离线模式启动", null);
                }
                else
                {
                    App.Behavior.UploadBehavior();
                }
            }
            StartProgressBar();
            Dispatcher.BeginInvoke(() =>
            {
                if (ViewModelLocator.Instance.MainVM.IsNeedInitializeSection || isMustInitialize)
                {
                    if (ViewModelLocator.Instance.MainVM.IsListModeSection)
                    {
                        if (llsListMode != null)
                        {
                            // List mode only needs the grouped sections bound; the
                            // LongListSelector handles its own scrolling.
                            llsListMode.ItemsSource = ViewModelLocator.Instance.MainVM.GetUserSectionGroups();
                        }
                    }
                    else
                    {
                        if (scTileMode != null)
                        {
                            // Tile mode recycles three slots: Items[1] holds the current page,
                            // Items[0] the previous one and Items[2] the next. At an edge the
                            // outer slot gets the current page again without images. For example,
                            // on page 0 of 3, slot 0 gets page 0 without images, slot 1 gets page
                            // 0 and slot 2 gets page 1.
                            ViewModelLocator.Instance.MainVM.InitializeTileMode();
                            UpdateScrollViewState();
                            int currentPageIndex = ViewModelLocator.Instance.MainVM.GetCurrentTileSectionPageIndex();
                            ScrollContentItem asscItem = null;

                            // Indexes 0 to 2 depend on CreateCVControl adding exactly three items.
                            asscItem = scTileMode.Items[1] as ScrollContentItem;
                            UpdateContentItem(asscItem, currentPageIndex, true);

                            asscItem = scTileMode.Items[0] as ScrollContentItem;
                            if (ViewModelLocator.Instance.MainVM.CanGoPrev())
                            {
                                UpdateContentItem(asscItem, currentPageIndex - 1, true);
                            }
                            else
                            {
                                UpdateContentItem(asscItem, currentPageIndex, false);
                            }

                            asscItem = scTileMode.Items[2] as ScrollContentItem;
                            if (ViewModelLocator.Instance.MainVM.CanGoNext())
                            {
                                UpdateContentItem(asscItem, currentPageIndex + 1, true);
                            }
                            else
                            {
                                UpdateContentItem(asscItem, currentPageIndex, false);
                            }

                            UpdatePageIndicator();
                        }
                    }
                }
                // The flag is cleared and the bar stopped even when neither container exists.
                ViewModelLocator.Instance.MainVM.IsNeedInitializeSection = false;
                StopProgressBar();
            });
        }

        /// <summary>
        /// Creates the indicator once and adds it to spContent, then on every call copies the page
        /// count and current index from the VM.
        /// </summary>
        private void UpdatePageIndicator()
        {
            if (indicator == null)
            {
                indicator = new PageIndicator()
                {
                    Width = 8,
                    Height = 264,
                    Margin = new Thickness(36, 0, 0, 192),
                    Background = Application.Current.Resources["CherryPageIndicatorBackBrush"] as SolidColorBrush,
                    Foreground = Application.Current.Resources["CherryPageIndicatorForeBrush"] as SolidColorBrush,
                    VerticalAlignment = System.Windows.VerticalAlignment.Bottom
                };
                this.spContent.Children.Add(indicator);
            }
            indicator.PageCount = ViewModelLocator.Instance.MainVM.MaxTileSectionPageCount;
            indicator.CurrentPageIndex = ViewModelLocator.Instance.MainVM.GetCurrentTileSectionPageIndex();
        }

        /// <summary>
        /// Unsubscribes itself before loading, so each item loads its images only on its first
        /// Loaded event.
        /// </summary>
        private void cvItem_Loaded(object sender, RoutedEventArgs e)
        {
            ScrollContentItem scItem = sender as ScrollContentItem;
            if (scItem != null)
            {
                scItem.Loaded -= cvItem_Loaded;
                LoadContentItemImage(scItem);
            }
        }

        /// <summary>
        /// While the bottom bar is showing or shown, the header, content and cover stop receiving
        /// touches; they get them back once the bar hides or is hidden.
        /// </summary>
        private void bottomBar_StateChanged(object sender, EventArgs e)
        {
            switch (bottomBar.State)
            {
                case BottomBarState.ShowingBottomBar:
                case BottomBarState.ShowedBottomBar:
                    this.gridHeader.IsHitTestVisible = false;
                    this.spContent.IsHitTestVisible = false;
                    if (coverControl != null)
                    {
                        this.coverControl.IsHitTestVisible = false;
                    }
                    break;
                case BottomBarState.HidingBottomBar:
                case BottomBarState.HidedBottomBar:
                    this.gridHeader.IsHitTestVisible = true;
                    this.spContent.IsHitTestVisible = true;
                    if (coverControl != null)
                    {
                        this.coverControl.IsHitTestVisible = true;
                    }
                    break;
            }
        }

        #region userWizard
        /// <summary>
        /// Insert at index 1 places the wizard after the first LayoutRoot child and before any
        /// later ones, which sets its stacking order among them.
        /// </summary>
        private void InitializeUserWizardUI()
        {
            userWizard = new UserWizard();
            userWizard.DataContext = ViewModelLocator.Instance.UserWizardVM;
            userWizard.GoLogin += userWizard_GoLogin;
            userWizard.InitializeSectionComplate += userWizard_InitializeSectionComplate;
            this.LayoutRoot.Children.Insert(1, userWizard);
        }

        /// <summary>
        /// DataContext is cleared before removal so the wizard no longer binds to the shared
        /// UserWizardVM.
        /// </summary>
        private void ClearUserWizard()
        {
            if (this.userWizard != null)
            {
                this.userWizard.DataContext = null;
                this.LayoutRoot.Children.Remove(this.userWizard);
                this.userWizard = null;
            }
        }

        private void userWizard_InitializeSectionComplate(object sender, EventArgs e)
        {
            UserWizardComplated();
        }

        /// <summary>
        /// Persisting false means later launches show the cover instead of the wizard. The
        /// InitializeSectionsUI call is not forced, so it only rebuilds if the VM flag was already
        /// raised.
        /// </summary>
        private void UserWizardComplated()
        {
            PersistData.AddOrUpdateValue("IsEnterUserWizard", false);
            ViewModelLocator.Instance.MainVM.CurrentSwitchModel = SwitchModel.MainPage;

            ClearUserWizard();
            this.InitializeSectionsUI();
        }

        /// <summary>
        /// IsOnlyLogin=1 is passed to the login page. When the user comes back, OnNavigatedTo
        /// checks IsJustLogined and finishes the wizard.
        /// </summary>
        private void userWizard_GoLogin(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/LoginPage.xaml?IsOnlyLogin=1", UriKind.Relative));
        }
        #endregion

        #region cover ui
        /// <summary>
        /// Any existing cover is removed first so only one is ever inserted. isNeedReset is false
        /// at startup and true when the swipe gesture opens the cover.
        /// </summary>
        private void InitializeCoverUI(bool isNeedReset)
        {
            ClearCoverControl();

            coverControl = new CoverControl(isNeedReset);
            coverControl.DataContext = ViewModelLocator.Instance.CoverVM;
            coverControl.GoCoverPageStartted += coverControl_GoCoverPageStartted;
            coverControl.GoCoverPageComplated += coverControl_GoCoverPageComplated;
            coverControl.GoMainPageStarted += coverControl_GoMainPageStarted;
            coverControl.GoMainPageComplated += coverControl_GoMainPageComplated;

            this.LayoutRoot.Children.Insert(1, coverControl);
        }

        void coverControl_GoCoverPageStartted(object sender, EventArgs e)
        {
        }

        void coverControl_GoMainPageStarted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// When the cover has animated away, it is discarded and sections load only if the VM flag
        /// asks for it.
        /// </summary>
        void coverControl_GoMainPageComplated(object sender, EventArgs e)
        {
            ClearCoverControl();
            this.InitializeSectionsUI(false);
        }

        void coverControl_GoCoverPageComplated(object sender, EventArgs e)
        {
        }
        private void ClearCoverControl()
        {
            if (this.coverControl != null)
            {
                this.coverControl.DataContext = null;
                this.LayoutRoot.Children.Remove(this.coverControl);
                this.coverControl = null;
            }
        }
        #endregion

        #region LLS And CV
        /// <summary>
        /// When this runs, IsListModeSection still holds the old mode; the switch method then flips
        /// it.
        /// </summary>
        private void mainPageBottomBar_SectionModeChanged(object sender, EventArgs e)
        {
            if (ViewModelLocator.Instance.MainVM.IsListModeSection)
            {
                //LLS->CV
                SwitchToTileMode();

            }
            else
            {
                //CV->LLS
                SwithToListMode();
            }
            bottomBar.Hide();
        }

        /// <summary>
        /// The new LongListSelector is created before the slide of spContent from 0 to -480.
        /// IsListModeSection is flipped right after Begin, before the animation completes, so the
        /// InitializeSectionsUI call in the completion handler already sees list mode. The
        /// completion handler removes the pager, snaps the offset back to 0 and rebuilds the list
        /// container.
        /// </summary>
        private void SwithToListMode()
        {
            llsListMode = CreateLLSControl();

            // The completion handler casts spContent.RenderTransform to CompositeTransform, which
            // requires spContent to have that transform set in XAML.
            Storyboard sb = new Storyboard();
            sb.Children.Add(AnimationHelper.Instance.CreateAnimation(this.spContent.RenderTransform, CompositeTransform.TranslateXProperty, 0, -480, 350));
            sb.Completed += (sender, e) =>
            {
                ClearCVControl();
                (this.spContent.RenderTransform as CompositeTransform).TranslateX = 0;
                InitializeListModeUI();
                this.InitializeSectionsUI(true);
            };
            sb.Begin();
            ViewModelLocator.Instance.MainVM.IsListModeSection = true;
        }

        /// <summary>
        /// Mirror of SwithToListMode: slides out, removes the list, builds the pager and forces a
        /// section rebuild. The mode flag is flipped before the animation ends.
        /// </summary>
        private void SwitchToTileMode()
        {
            scTileMode = CreateCVControl();
            Storyboard sb = new Storyboard();
            sb.Children.Add(AnimationHelper.Instance.CreateAnimation(spContent.RenderTransform, CompositeTransform.TranslateXProperty, 0, -480, 350));
            sb.Completed += (sender, e) =>
            {
                ClearLLSControl();
                (this.spContent.RenderTransform as CompositeTransform).TranslateX = 0;
                InitializeTileModeUI();
                this.InitializeSectionsUI(true);
            };
            sb.Begin();
            ViewModelLocator.Instance.MainVM.IsListModeSection = false;
        }

        private void StartProgressBar()
        {
            this.progressBar.IsRunning = true;
        }

        private void StopProgressBar()
        {
            this.progressBar.IsRunning = false;
        }

        #endregion
        /// <summary>
        /// On deactivation an in-flight cover animation is settled and cover polling stops. The
        /// saved flag is what InitializeUI reads on the next construction.
        /// </summary>
        private void Current_Deactivated(object sender, DeactivatedEventArgs e)
        {
            ResetSwitchMode();
            if (coverControl != null)
            {
                coverControl.StopPollingTimer();
            }

            Tombstoning.Save("MainPageTombstoned", true);
        }

        /// <summary>
        /// A cover still moving toward cover mode is put back into cover mode. A cover being
        /// dragged or moving toward the main page is dropped entirely. Any other mode leaves the
        /// cover as it is.
        /// </summary>
        private void ResetSwitchMode()
        {
            if (this.coverControl == null)
            {
                return;
            }
            coverControl.ResetStoryBoard();
            switch (ViewModelLocator.Instance.MainVM.CurrentSwitchModel)
            {
                case SwitchModel.SwitchingToCover:
                    coverControl.ResetToCoverMode();
                    break;
                case SwitchModel.CoverDelta:
                case SwitchModel.SwitchingToMainPage:
                    ClearCoverControl();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// InitializeUI already read IsThemeSeted in the constructor; here, after a theme change,
        /// the back stack is cleared and the flag is reset so later loads behave normally. Sections
        /// are then loaded into the VM.
        /// </summary>
        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (ThemeHelper.IsThemeSeted)
            {
                NavigationHelper.ClearBackStack(this);
                ThemeHelper.ResetThemeState();
            }
            ViewModelLocator.Instance.MainVM.LoadSections();
        }

        /// <summary>
        /// If the user logged in from the wizard and came back, the wizard is completed so the home
        /// content shows. Cover polling, stopped on deactivation, is restarted.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            ViewModelLocator.Instance.MainVM.InitializeAccount();
            if (ViewModelLocator.Instance.MainVM.IsJustLogined)
            {
                ViewModelLocator.Instance.MainVM.IsJustLogined = false;
                //当用户向导本而向导页面但已登录，此时返回并完成登陆，应跳到首页。
                if (this.userWizard != null)
                {
                    this.UserWizardComplated();
                }
            }

            if (coverControl != null)
            {
                coverControl.StartPollingTimer();
            }

            base.OnNavigatedTo(e);
        }

        /// <summary>
        /// Leaving the page stops the cover's switch timer, resets an open bottom bar, and clears
        /// pending image download tasks for the value 0.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            if (this.coverControl != null)
            {
                coverControl.StopSwitchTimer();
            }
            if (this.bottomBar.State == BottomBarState.ShowingBottomBar || this.bottomBar.State == BottomBarState.ShowedBottomBar)
            {
                this.bottomBar.Reset();
            }
            ImageDLoader.ClearTask(0);
            base.OnNavigatedFrom(e);
        }

        /// <summary>
        /// Back presses are handled in priority order: the wizard's interested-section step returns
        /// to the wizard, an open bottom bar is hidden, and otherwise the app quits.
        /// base.OnBackKeyPress also runs at the end of every branch.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            if (userWizard != null && userWizard.State == UserWizardState.InterestedSecion)
            {
                userWizard.SwitchToWizardUI();
                e.Cancel = true;
            }
            else if (this.bottomBar.State == BottomBarState.ShowingBottomBar || this.bottomBar.State == BottomBarState.ShowedBottomBar)
            {
                this.bottomBar.Hide();
                e.Cancel = true;
            }
            else
            {
                NavigationHelper.Quit(this);
                base.OnBackKeyPress(e);
            }
            base.OnBackKeyPress(e);
        }

        /// <summary>
        /// Final teardown: messenger registrations and the deactivation and sections-reset
        /// subscriptions are removed, because the long-lived publishers would otherwise keep
        /// referencing this page. DataContext clearing is deferred to the dispatcher.
        /// </summary>
        protected override void OnRemovedFromJournal(JournalEntryRemovedEventArgs e)
        {
            UnRegiste();

            llsListMode = null;

            coverControl = null;
            userWizard = null;

            this.LayoutRoot.Children.Clear();

            PhoneApplicationService.Current.Deactivated -= Current_Deactivated;
            UserSectionHelper.Instance.UserSectionsReSeted -= Instance_UserSectionsReSeted;
            Dispatcher.BeginInvoke(() =>
            {
                this.DataContext = null;
                this.MaskPanel.DataContext = null;
            });

            base.OnRemovedFromJournal(e);
        }

        #region 事件
        /// <summary>
        /// The mk manipulation started.
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e"> The e. </param>
        private void gridMainPage_ManipulationStarted(object sender, System.Windows.Input.ManipulationStartedEventArgs e)
        {
            // Only X is reset here; Y keeps its last value until the next delta writes it.
            X = 0;
            StartTime = DateTime.Now;
            isDeltaed = false;
        }

        /// <summary>
        /// The mk manipulation delta.
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e"> The e. </param>
        private void gridMainPage_ManipulationDelta(object sender, System.Windows.Input.ManipulationDeltaEventArgs e)
        {
            X = e.CumulativeManipulation.Translation.X;
            Y = e.CumulativeManipulation.Translation.Y;
            isDeltaed = true;
        }
        /// <summary>
        /// The swipe is ignored while the bottom bar is open or when nothing moved. Speed is the
        /// cumulative translation divided by the elapsed seconds, and only a positive X passes. For
        /// example, X=120 and Y=20 over 0.25 s give 480 and 80, so the cover opens.
        /// </summary>
        private void gridMainPage_ManipulationCompleted(object sender, System.Windows.Input.ManipulationCompletedEventArgs e)
        {
            if (this.bottomBar.State == BottomBarState.ShowedBottomBar || this.bottomBar.State == BottomBarState.ShowingBottomBar)
            {
                return;
            }

            if (!isDeltaed)
            {
                return;
            }

            EndTime = DateTime.Now;

            double kpX = X / (EndTime - StartTime).TotalSeconds;
            double kpY = Y / (EndTime - StartTime).TotalSeconds;
            if (kpX > TILE_MODE_SWITCH_MILLISECOND && Math.Abs(kpY) < TILE_MODE_SWITCH_MILLISECOND)
            {
                GotoCoverPage();
            }
        }

        /// <summary>
        /// Ignored while a switch to the cover is already running. The cover is created if absent,
        /// its storyboard is paused, and the animation is queued on the dispatcher; there the cover
        /// is discarded instead if its ActualWidth is zero or infinite, or it has already been
        /// cleared.
        /// </summary>
        private void GotoCoverPage()
        {
            if (ViewModelLocator.Instance.MainVM.CurrentSwitchModel == SwitchModel.SwitchingToCover)
            {
                return;
            }
            if (coverControl == null)
            {
                InitializeCoverUI(true);
            }
            coverControl.PauseStoryBoard();
            Dispatcher.BeginInvoke(() =>
            {
                if (this.coverControl == null)
                {
                    return;
                }
                if (double.IsInfinity(this.coverControl.ActualWidth) || this.coverControl.ActualWidth == 0)
                {
                    ClearCoverControl();
                    return;
                }

                coverControl.AnimationToCoverPage();
            });
        }
        #endregion

        /// <summary>
        /// Hands the touched element to the bottom bar so it can decide whether to hide itself.
        /// </summary>
        private void GestureListener_GestureBegin(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            bottomBar.AutoHide(e.OriginalSource as UIElement);
        }

        #region LLS
        /// <summary>
        /// All spContent children are cleared before the new list is added; its ItemsSource is
        /// filled later by InitializeSectionsUI.
        /// </summary>
        private void InitializeListModeUI()
        {
            this.spContent.Children.Clear();
            llsListMode = CreateLLSControl();
            this.spContent.Children.Add(llsListMode);
        }

        /// <summary>
        /// Builds a grouped list with empty groups hidden and templates and jump list style from
        /// application resources; no ItemsSource is set here.
        /// </summary>
        private LongListSelector CreateLLSControl()
        {
            LongListSelector lls = new LongListSelector()
            {
                Margin = new Thickness(24, 0, 0, 30),
                Width = 456,
                GroupHeaderTemplate = (Application.Current.Resources["ListModeLLSGroupHeaderTemplate"] as DataTemplate),
                ItemTemplate = (Application.Current.Resources["ListModeLLSSectionItemTemplate"] as DataTemplate),
                IsGroupingEnabled = true,
                HideEmptyGroups = true,
                JumpListStyle = Application.Current.Resources["ListModeLLSStyle"] as Style,
            };
            return lls;
        }

        private void ClearLLSControl()
        {
            if (llsListMode != null)
            {
                this.spContent.Children.Remove(llsListMode);
                llsListMode.ItemsSource = null;
            }
        }
        #endregion

        #region CV
        /// <summary>
        /// Clears spContent and adds a fresh pager; its three slots are filled later by
        /// InitializeSectionsUI.
        /// </summary>
        private void InitializeTileModeUI()
        {
            this.spContent.Children.Clear();
            scTileMode = CreateCVControl();
            this.spContent.Children.Add(scTileMode);
        }

        /// <summary>
        /// Item size equals the control size (410x684), so one page fills the view in a vertical
        /// panel. The three named slots are the ones InitializeSectionsUI and
        /// scTileMode_PreLoadData reuse.
        /// </summary>
        private ScrollContent CreateCVControl()
        {
            ScrollContent itemsControl;
            itemsControl = new ScrollContent()
            {
                Margin = new Thickness(24, 0, 0, 25),
                Height = 684,
                Width = 410,
                DefaultItemHeight = 684,
                DefaultItemWidth = 410,
                ItemsPanel = Application.Current.Resources["ItemsPanelTemplateVertical"] as ItemsPanelTemplate,
                IsItemsPanelVertical = true
            };

            itemsControl.PreLoadData += scTileMode_PreLoadData;
            itemsControl.ScrollCompleted += cvTileMode_ScrollCompleted;

            itemsControl.Items.Add(new ScrollContentItem() { Name = "scItem_0" });
            itemsControl.Items.Add(new ScrollContentItem() { Name = "scItem_1" });
            itemsControl.Items.Add(new ScrollContentItem() { Name = "scItem_2" });

            return itemsControl;
        }

        /// <summary>
        /// Both fields are nulled, so UpdatePageIndicator builds a new indicator the next time tile
        /// mode is used.
        /// </summary>
        private void ClearCVControl()
        {
            if (scTileMode != null)
            {
                this.spContent.Children.Remove(scTileMode);
                scTileMode = null;
            }
            if (this.indicator != null)
            {
                this.spContent.Children.Remove(indicator);
                indicator = null;
            }
        }

        /// <summary>
        /// Reuses the item's TileSectionTemplate or creates one aligned to the top, then binds the
        /// sections for pageIndex. Images load only when asked; neighbouring slots defer them until
        /// cvTileMode_ScrollCompleted shows them.
        /// </summary>
        private void UpdateContentItem(ScrollContentItem item, int pageIndex, bool isNowLoadImage = false)
        {
            if (item == null)
            {
                return;
            }
            TileSectionTemplate ucContent = item.Content as TileSectionTemplate;
            if (ucContent == null)
            {
                ucContent = new TileSectionTemplate() { VerticalAlignment = System.Windows.VerticalAlignment.Top };
                item.Content = ucContent;
            }
            ucContent.ItemsSource = ViewModelLocator.Instance.MainVM.GetTileSectionFromPageIndex(pageIndex);

            if (isNowLoadImage)
            {
                LoadContentItemImage(item);
            }
        }

        /// <summary>
        /// The VM index moves first, and then the recycled slot passed as sender is refilled one
        /// page beyond the new current page. For example, moving back from page 2 makes it 1 and
        /// fills the slot with page 0; moving forward from 2 makes it 3 and fills page 4, each only
        /// if more pages exist in that direction.
        /// </summary>
        void scTileMode_PreLoadData(object sender, PreLoadDataEventArgs e)
        {
            switch (e.snap)
            {
                case Snapping.Prev:
                case Snapping.TargetPrev:
                    ViewModelLocator.Instance.MainVM.DecreaseCurrentTileSectionPageIndex();
                    if (ViewModelLocator.Instance.MainVM.CanGoPrev())
                    {
                        ScrollContentItem asscItem = sender as ScrollContentItem;
                        int pageIndex = ViewModelLocator.Instance.MainVM.GetCurrentTileSectionPageIndex() - 1;
                        UpdateContentItem(asscItem, pageIndex, false);
                    }
                    UpdateScrollViewState();
                    break;
                case Snapping.Next:
                case Snapping.TargetNext:

                    ViewModelLocator.Instance.MainVM.IncreaseCurrentTileSectionPageIndex();
                    if (ViewModelLocator.Instance.MainVM.CanGoNext())
                    {
                        ScrollContentItem asscItem = sender as ScrollContentItem;
                        int pageIndex = ViewModelLocator.Instance.MainVM.GetCurrentTileSectionPageIndex() + 1;
                        UpdateContentItem(asscItem, pageIndex, false);
                    }
                    UpdateScrollViewState();
                    break;
            }
        }

        /// <summary>
        /// After a scroll settles, edge flags and the indicator are refreshed and the newly shown
        /// slot loads its images.
        /// </summary>
        private void cvTileMode_ScrollCompleted(object sender, ScrollCompletedEventArgs e)
        {
            UpdateScrollViewState();
            UpdatePageIndicator();
            ScrollContentItem newItem = e.newItem as ScrollContentItem;
            if (newItem != null)
            {
                LoadContentItemImage(newItem);
            }
        }
        #endregion

        private void LoadContentItemImage(ScrollContentItem scItem)
        {
            if (scItem == null)
            {
                return;
            }
            TileSectionTemplate ucContent = scItem.Content as TileSectionTemplate;
            if (ucContent != null)
            {
                ucContent.LoadImages();
            }
        }

        /// <summary>
        /// leftEnabled and rightEnabled are true at the first and last page. The four branches
        /// amount to IsFirstItem = !CanGoPrev() and IsLastItem = !CanGoNext(); a single page sets
        /// both. scTileMode must be non-null when this is called.
        /// </summary>
        private void UpdateScrollViewState()
        {
            bool leftEnabled = !ViewModelLocator.Instance.MainVM.CanGoPrev();
            bool rightEnabled = !ViewModelLocator.Instance.MainVM.CanGoNext();
            if (leftEnabled && rightEnabled)
            {
                scTileMode.IsFirstItem = true;
                scTileMode.IsLastItem = true;
            }
            else if (leftEnabled)
            {
                scTileMode.IsFirstItem = true;
                scTileMode.IsLastItem = false;
            }
            else if (rightEnabled)
            {
                scTileMode.IsFirstItem = false;
                scTileMode.IsLastItem = true;
            }
            else
            {
                scTileMode.IsFirstItem = false;
                scTileMode.IsLastItem = false;
            }
        }

        /// <summary>
        /// When the current page source contains MainPage.xaml and sections are on screen, a
        /// rebuild happens at once. If an overlay is active, only the flag is raised so the rebuild
        /// waits until the wizard or cover finishes. When another page is current, the rebuild is
        /// forced immediately.
        /// </summary>
        private void Instance_UserSectionsReSeted(object sender, EventArgs e)
        {
            if (ThemeHelper.GetCurrentPageSource().Contains("MainPage.xaml"))
            {
                if (ViewModelLocator.Instance.MainVM.CurrentSwitchModel == SwitchModel.MainPage)
                {
                    this.InitializeSectionsUI(true);
                }
                else
                {
                    ViewModelLocator.Instance.MainVM.IsNeedInitializeSection = true;
                }
            }
            else
            {
                this.InitializeSectionsUI(true);
            }
        }

        /// <summary>
        /// Logs the add-sections statistic before navigating to the section center page.
        /// </summary>
        private void btnSectionManagement_Click(object sender, RoutedEventArgs e)
        {
            StatisticsContext.LogEvent(StatisticsContext.EventHomepageOnAddSections);
            this.NavigationService.Navigate(new Uri("/SectionCenterPage.xaml", UriKind.Relative));
        }

        ~MainPage()
        {
        }
    }
}
