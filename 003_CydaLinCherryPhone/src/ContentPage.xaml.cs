/*
 * Shows one status from the current section's status list, chosen by index, and lets the user
 * swipe sideways to the next or previous status. ShowArticle picks a weibo template, an article
 * list box or a non-article template for a ContentViewItem. A pre-show builds only the
 * placeholder, and ScrollCompleted finishes loading whichever item settles into view. Article
 * bodies are fetched and parsed on a thread-pool thread, then bound on the dispatcher only if that
 * list box is still in contentView.Items[1]. The index and scroll offset are saved when the app is
 * deactivated and restored on the first navigation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Messages;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Phone.Controls;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading;
using CydaLin.Cherry.Phone.TTS;

namespace CydaLin.Cherry.Phone
{
    public partial class ContentPage : PhoneApplicationPage
    {
        /// <summary>
        /// Makes the restore-and-show in OnNavigatedTo run only once per page instance; returning
        /// from CommentsPage or MoreSharePage keeps the content already shown.
        /// </summary>
        private bool isInitialized = false;
        /// <summary>
        /// Position of the shown status in App.Session.CurrentSectionStatuses. MoveToPrev and
        /// MoveToNext keep it between 0 and Count - 1, and ShowArticle reads it.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Mirrors the favorite state of the shown status. ShowArticle reloads it from the session
        /// and the favorite button flips it.
        /// </summary>
        private bool isFav = false;
        /// <summary>
        /// Scroll position waiting to be applied once content is bound. It comes from tombstoning,
        /// and InitializeNonArticle or AnalysisStatus apply it and then reset it to 0. A load that
        /// is dropped while contentView is scrolling also zeroes it.
        /// </summary>
        private double verticalOffset = 0;

        private SharePanel shareControl = null;
        private FontPanel fontPanel = null;

        /// <summary>
        /// Records which panel was last put into the bottom bar's tip area. Pressing the same
        /// button while the tip is open then closes it instead of building a new panel.
        /// </summary>
        private bool isFontPanelShowing = false;
        private bool isSharePanelShowing = false;
        /// <summary>
        /// Parsed items of the shown article, kept so a font change can rebind them without parsing
        /// again. PreInitializeArticle sets it to null, and AnalysisStatus replaces it from a
        /// worker thread.
        /// </summary>
        private ObservableCollection<HtmlItem> htmlItems = null;
        /// <summary>
        /// Static, so every ContentPage instance shares this one lock.
        /// </summary>
        private static readonly object syncHtmlItemsLock = new object();

        public ContentPage()
        {
            this.InitializeComponent();

            // Subscribes to TTS play-state messages. UnRegiste in OnRemovedFromJournal removes the
            // subscription.
            Registe();

            DataContext = ViewModelLocator.Instance.ContentVM;

            // Eases the snap animation that contentView.Scroll runs when switching statuses.
            contentView.EasingFunction = new PowerEase() { EasingMode = EasingMode.EaseOut, Power = 1.8 };

            contentView.DoubleTap += new EventHandler<System.Windows.Input.GestureEventArgs>(contentView_DoubleTap);
            bottomBar.StateChanged += new EventHandler(bottomBar_StateChanged);

            // PhoneApplicationService.Current outlives the page, so OnRemovedFromJournal detaches
            // this handler. Removal with a new delegate works because delegates compare by target
            // and method.
            PhoneApplicationService.Current.Deactivated += new EventHandler<DeactivatedEventArgs>(Current_Deactivated);

            // Started resets the gesture state, Delta records the cumulative translation, and
            // Completed turns it into a swipe decision.
            this.ManipulationStarted += new EventHandler<ManipulationStartedEventArgs>(page_ManipulationStarted);
            this.ManipulationDelta += new EventHandler<ManipulationDeltaEventArgs>(page_ManipulationDelta);
            this.ManipulationCompleted += new EventHandler<ManipulationCompletedEventArgs>(page_ManipulationCompleted);

            contentPageBottomBar.ShareClick += new EventHandler<RoutedEventArgs>(contentPageBottomBar_ShareClick);
            contentPageBottomBar.CommentClick += new EventHandler<RoutedEventArgs>(contentPageBottomBar_CommentClick);
            contentPageBottomBar.FontClick += new EventHandler<RoutedEventArgs>(contentPageBottomBar_FontClick);
            contentPageBottomBar.FavoriteClick += new EventHandler<RoutedEventArgs>(contentPageBottomBar_FavoriteClick);
        }

        ~ContentPage()
        {
        }

        /// <summary>
        /// Moment the current status began to be shown. AddBehavior reports the span from here to
        /// now and then resets it.
        /// </summary>
        private DateTime starttime = DateTime.Now;

        private void Registe()
        {
            // Pushes the TTS state onto the header item of the shown article. Only a list box
            // whose source is an ObservableCollection is touched, and only if its first item is
            // the Header that InitializeHeader and AnalysisStatus put first. Weibo and non-article
            // content are skipped.
            Messenger.Default.Register<TTSPlayState>(this, "MsgTTSPlayStateChanged", (p) =>
            {
                var item = contentView.Items[1] as ContentViewItem;

                var lb = item.Content as ListBox;

                if (lb != null)
                {
                    var source = lb.ItemsSource as ObservableCollection<HtmlItem>;

                    if (source != null && source.Count > 0 && source[0].Type == HtmlItemType.Header)
                    {
                        source[0].PlayState = p;
                    }
                }
            });
        }

        private void UnRegiste()
        {
            Messenger.Default.Unregister<TTSPlayState>(this, "MsgTTSPlayStateChanged");
        }

        private void contentPageBottomBar_FavoriteClick(object sender, RoutedEventArgs e)
        {
            bottomBar.Hide();

            // The session is told right away. App.Session.SyncFavorites runs when the page is
            // left, in OnNavigatedFrom.
            isFav = isFav ? false : true;
            App.Session.FavoriteStatusChanged(isFav);
            contentPageBottomBar.SetFavoriteState(isFav, true);

            StatisticsContext.LogEvent(StatisticsContext.EventDetailsOnFavorite);
        }

        private void contentPageBottomBar_FontClick(object sender, RoutedEventArgs e)
        {
            // A second font click while the font panel is open closes the tip by passing null
            // content.
            if (isFontPanelShowing && bottomBar.IsShowTipPanel)
            {
                bottomBar.SetTipContent(null);
                return;
            }

            isFontPanelShowing = true;
            isSharePanelShowing = false;

            fontPanel = new FontPanel();
            fontPanel.FontChanged += (sender_0, e_0) =>
            {
                var item = contentView.Items[1] as ContentViewItem;

                // Setting ItemsSource to null and then back to the same collection makes the
                // ListBox regenerate its containers so templates pick up the new font. Assigning
                // the same value alone would not be a change.
                if (CommonUtils.IsArticleType(App.Session.CurrentStatus.LinkContent))
                {
                    if (htmlItems != null)
                    {
                        (item.Content as ListBox).ItemsSource = null;

                        (item.Content as ListBox).ItemsSource = htmlItems;
                    }//调整字体大小
                    else
                    {
                        // No parsed items yet, because loading is still running or failed, so the
                        // item is rebuilt and loaded again.
                        ShowArticle(item, false);
                    }
                }
                else
                {
                    // Weibo and non-article content are simply rebuilt with a full load.
                    ShowArticle(item, false);
                }
            };

            bottomBar.SetTipContent(fontPanel);
        }

        private void contentPageBottomBar_CommentClick(object sender, RoutedEventArgs e)
        {
            bottomBar.Hide();

            NavigationService.Navigate(new Uri("/CommentsPage.xaml", UriKind.Relative));
            StatisticsContext.LogEvent(StatisticsContext.EventDetailsOnViewComments);
        }

        private void contentPageBottomBar_ShareClick(object sender, RoutedEventArgs e)
        {
            // Same toggle as the font button: reopening the visible share panel closes it.
            if (isSharePanelShowing && bottomBar.IsShowTipPanel)
            {
                bottomBar.SetTipContent(null);
                return;
            }

            isFontPanelShowing = false;
            isSharePanelShowing = true;

            ShareSourceType type = ShareSourceType.StatusNoArticle;

            // Article-type statuses get the article share variant; everything else shares as a
            // plain status.
            if (CommonUtils.IsArticleType(App.Session.CurrentStatus.LinkContent))
            {
                type = ShareSourceType.StatusArticle;
            }

            shareControl = new SharePanel(type);
            // Any share choice hides the bar; only the "more" option also navigates.
            shareControl.GoShare += (sender_0, e_0) =>
            {
                bottomBar.Hide();

                if (e_0.IsGoMoreShare)
                {
                    NavigationService.Navigate(new Uri("/MoreSharePage.xaml", UriKind.Relative));
                }
            };

            bottomBar.SetTipContent(shareControl);
        }

        private void bottomBar_StateChanged(object sender, EventArgs e)
        {
            // While the bottom bar covers the page, contentView takes no hits, so taps and drags
            // do not reach the content behind it.
            switch (bottomBar.State)
            {
                case BottomBarState.Full:
                case BottomBarState.FullCompleted:
                    contentView.IsHitTestVisible = false;
                    break;
                case BottomBarState.Hide:
                case BottomBarState.HideCompleted:
                    contentView.IsHitTestVisible = true;
                    break;
            }
        }

        void Current_Deactivated(object sender, DeactivatedEventArgs e)
        {
            // TTS is stopped before the app is suspended, then the index and scroll position are
            // saved for the next launch.
            ViewModelLocator.Instance.ContentVM.StopTTSPlayer();

            Tombstoning.Save("StatusIndex", index);

            // The offset comes from the list box's inner ScrollViewer or the non-article
            // template's svContent. For weibo content neither branch matches, and the field's
            // current value is saved.
            var item = contentView.Items[1] as ContentViewItem;

            if (item.Content is ListBox)
            {
                var lb = item.Content as ListBox;
                verticalOffset = lb.FindChild<ScrollViewer>().VerticalOffset;
            }
            else if (item.Content is NonArticleTemplate)
            {
                var template = item.Content as NonArticleTemplate;
                verticalOffset = template.svContent.VerticalOffset;
            }
            Tombstoning.Save("ContentVerticalOffset", verticalOffset);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if (!isInitialized)
            {
                isInitialized = true;

                // -1 means nothing was saved. Only then is the "index" query string used: a saved
                // 5 wins over "?index=3". If TryParse fails it leaves index at 0, and any negative
                // value is clamped to 0.
                index = Tombstoning.Load<int>("StatusIndex", -1);

                verticalOffset = Tombstoning.Load<double>("ContentVerticalOffset", 0);

                if (index == -1 && NavigationContext.QueryString.Keys.Contains("index"))
                {
                    int.TryParse(NavigationContext.QueryString["index"], out index);
                }
                if (index < 0)
                {
                    index = 0;
                }
                // Full show of the middle item, with loading, because no neighbour has been
                // prepared for a first display.
                ShowArticle(contentView.Items[1] as ContentViewItem, false);
            }
            else
            {
                // The page is still alive in memory, so saved values are dropped; otherwise a
                // later new instance would restore a stale index and offset.
                verticalOffset = 0;
                Tombstoning.Clear("StatusIndex");
                Tombstoning.Clear("ContentVerticalOffset");
            }

            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // A full bottom bar is reset so the page is not left with the bar open or contentView
            // hit-disabled.
            if (bottomBar.State == BottomBarState.Full || bottomBar.State == BottomBarState.FullCompleted)
            {
                bottomBar.Reset();
            }

            App.Session.SyncFavorites();
            ImageDLoader.ClearTask(0);
            base.OnNavigatedFrom(e);
        }

        protected override void OnRemovedFromJournal(JournalEntryRemovedEventArgs e)
        {
            // The page is leaving the back stack for good, so messenger, TTS, deactivation hook
            // and view model link are released.
            UnRegiste();

            ViewModelLocator.Instance.ContentVM.StopTTSPlayer();

            PhoneApplicationService.Current.Deactivated -= new EventHandler<DeactivatedEventArgs>(Current_Deactivated);
            this.DataContext = null;
            base.OnRemovedFromJournal(e);
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // Back first closes a full bottom bar and stays on the page; only with the bar hidden
            // does it log and navigate back.
            if (bottomBar.State == BottomBarState.Full || bottomBar.State == BottomBarState.FullCompleted)
            {
                bottomBar.Hide();
                e.Cancel = true;
            }
            else
            {
                StatisticsContext.LogEvent(StatisticsContext.EventDetailsOnBackPress);

                base.OnBackKeyPress(e);
            }
        }

        /// <summary>
        /// Always uses the current index, so callers must update index first. Even a pre-show
        /// replaces App.Session.CurrentStatus and marks it read. With isPreShow true, only
        /// placeholder content is built; ScrollCompleted later does the loading.
        /// </summary>
        private void ShowArticle(ContentViewItem item, bool isPreShow)
        {
            // Runs before CurrentStatus is replaced, so the reading time is recorded against the
            // status being left.
            AddBehavior();

            App.Session.CurrentStatus = App.Session.CurrentSectionStatuses[index];
            App.Session.CurrentStatus.IsRead = 1;
            isFav = App.Session.IsFavorited(App.Session.CurrentStatus);

            contentPageBottomBar.SetFavoriteState(isFav, false);

            ViewModelLocator.Instance.ContentVM.InitializeCurrentStatus();

            // A section type starting with "4" or "5" (for example "4" or "51", but not "14") gets
            // the weibo template.
            if (App.Session.CurrentSection.SectionType.StartsWith(4.ToString())
                    || App.Session.CurrentSection.SectionType.StartsWith(5.ToString()))
            {
                //微博
                var weibo = PreInitialzieWeibo(item);

                if (!isPreShow)
                {
                    InitializeWeibo(weibo);
                }
            }
            else
            {
                if (CommonUtils.IsArticleType(App.Session.CurrentStatus.LinkContent))
                {
                    var lb = PreInitializeArticle(item);

                    if (!isPreShow)
                    {
                        InitializeLB(lb);
                    }
                }
                else
                {
                    var nonArticleTemplate = PreInitializeNonArticle(item);

                    if (!isPreShow)
                    {
                        InitializeNonArticle(nonArticleTemplate);
                    }
                }
            }
        }

        private WeiboItemTemplate PreInitialzieWeibo(ContentViewItem item)
        {
            WeiboItemTemplate weibo = new WeiboItemTemplate()
            {
                Margin = new Thickness(0, 24, 0, 36)
            };

            weibo.PreInitialize(App.Session.CurrentStatus);

            item.Content = weibo;

            return weibo;
        }

        private void InitializeWeibo(WeiboItemTemplate template)
        {
            template.Initialize(App.Session.CurrentStatus);
        }

        private NonArticleTemplate PreInitializeNonArticle(ContentViewItem item)
        {
            var template = new NonArticleTemplate()
            {
                Margin = new Thickness(0, 24, 0, 36)
            };

            // A status without a user shows an empty name rather than failing.
            var userName = App.Session.CurrentStatus.User == null ? String.Empty : App.Session.CurrentStatus.User.UserName;

            template.PreInitialize(App.Session.CurrentStatus.UserAvatarUrl, userName, App.Session.CurrentStatus.ShowTime);

            item.Content = template;

            return template;
        }

        private void InitializeNonArticle(NonArticleTemplate template)
        {
            template.Initialize(App.Session.CurrentStatus.Content);

            // The restored offset is applied once and then cleared, so later statuses open at the
            // top.
            if (verticalOffset != 0)
            {
                template.svContent.ScrollToVerticalOffset(verticalOffset);
                verticalOffset = 0;
            }
        }

        private ListBox PreInitializeArticle(ContentViewItem item)
        {
            if (item == null)
            {
                return null;
            }

            // Cleared so a font change made before this article is parsed goes through ShowArticle
            // instead of rebinding the previous article's items.
            htmlItems = null;

            var lb = new ListBox
            {
                Width = 480,
                ItemTemplate = Application.Current.Resources["ContentTemplate"] as DataTemplate
            };


            ListBoxJumpFix.SetIsEnabled(lb, true);

            // Title, time and source appear at once so the page is not blank while the body loads.
            // AnalysisStatus later rebuilds the same header at the top of the full list.
            InitializeHeader(lb);

            item.Content = lb;

            return lb;
        }

        private void InitializeHeader(ListBox lb)
        {
            List<HtmlItem> items = new List<HtmlItem>();

            HtmlItem header = new HtmlItem()
            {
                Type = HtmlItemType.Header
            };
            header.TextItems.Add(new TextItem()
            {
                Text = App.Session.CurrentStatus.LinkContent.Title
            });
            header.TextItems.Add(new TextItem()
            {
                Text = App.Session.CurrentStatus.ShowTime + "   " + App.Session.CurrentStatus.ShowSource
            });

            items.Add(header);

            // Must be an ObservableCollection<HtmlItem> because the TTS handler in Registe casts
            // ItemsSource to that type to find the header.
            lb.ItemsSource = new ObservableCollection<HtmlItem>(items);
        }

        private void InitializeLB(ListBox lb)
        {
            if (lb == null)
            {
                return;
            }
            
            // Captured so the worker and callbacks use the status this load started for, even if
            // CurrentStatus changes meanwhile.
            var status = App.Session.CurrentStatus;

            // Stopped again in AnalysisStatus's UI callback or where the load is abandoned below.
            GlobalIndicator.Instance.StartBusy(String.Empty, true);

            ThreadPool.QueueUserWorkItem(delegate(object obj)
            {
                // A load that starts mid-scroll is dropped; ScrollCompleted calls InitializeLB
                // again for the item that settles.
                if (contentView.IsScrolling)
                {
                    verticalOffset = 0;
                    GlobalIndicator.Instance.StopBusy();
                    return;
                }

                // Content already cached on the status is parsed directly on this worker thread;
                // otherwise the detail is requested first.
                if (String.IsNullOrEmpty(status.LinkContent.Content))
                {
                    var task = new GetStatusDetailHttpTask(new GetStatusDetailBundle()
                    {
                        StatusID = status.ID,
                        SectionId = App.Session.CurrentSection.SectionID,
                        SectionType = App.Session.CurrentSection.SectionType
                    });

                    task.Completed += (sender, e) =>
                    {
                        if (e.Result != null)
                        {
                            // The body is cached on the status so a later visit skips the request.
                            // A null result leaves it empty, and AnalysisStatus then returns at
                            // once.
                            status.LinkContent.Content = e.Result.Content;
                        }

                        // Parsing happens only if this list box is still the one shown; if the
                        // user has moved on, the result is kept on the status and not bound.
                        var item = contentView.Items[1] as ContentViewItem;

                        var lbView = item.Content as ListBox;

                        if (lbView == null || !lbView.Equals(lb))
                        {
                            return;
                        }

                        AnalysisStatus(lb, status);
                    };

                    task.Faulted += (sender, e) =>
                    {
                        // The failure toast is shown only while ContentPage is the current page.
                        if (ThemeHelper.GetCurrentPageSource().Contains("ContentPage.xaml"))
                        {
                            ToastPrompt.Show("正文加载失败，请检查网络设置");
                        }
                    };

                    task.Execute();
                }
                else
                {
                    AnalysisStatus(lb, status);
                }
            });
        }

        /// <summary>
        /// Builds the list: header first, parsed body, an optional lowercased author line, then the
        /// GoOrginal link last. For example, a body of 3 items with Author "ABC" gives 6 items:
        /// header, 3 body items, "作者：abc", link. An empty body returns without binding.
        /// </summary>
        private void AnalysisStatus(ListBox lb, Status status)
        {
            if (String.IsNullOrEmpty(status.LinkContent.Content))
            {
                return;
            }

            ObservableCollection<HtmlItem> currentItems = null;

            // Several worker threads can reach here, and htmlItems is shared. The local
            // currentItems keeps this call's list for the UI callback even if another call
            // replaces htmlItems.
            lock (syncHtmlItemsLock)
            {
                htmlItems = HtmlAnalysisHelper.Analysis(status.LinkContent.Content);

                HtmlItem header = new HtmlItem()
                {
                    Type = HtmlItemType.Header
                };

                header.TextItems.Add(new TextItem()
                {
                    Text = status.LinkContent.Title
                });

                header.TextItems.Add(new TextItem()
                {
                    Text = status.ShowTime + "   " + status.ShowSource
                });

                htmlItems.Insert(0, header);

                var author = String.IsNullOrEmpty(status.Author) ? "" : "作者：" + status.Author.ToLower();

                if (!String.IsNullOrEmpty(author))
                {
                    var authorItem = new HtmlItem();
                    authorItem.TextItems.Add(new TextItem()
                    {
                        Text = author
                    });

                    htmlItems.Add(authorItem);
                }

                htmlItems.Add(new HtmlItem()
                {
                    Type = HtmlItemType.GoOrginal,
                    Url = status.LinkContent.OriginalUrl
                });

                //文字模式下图片的过滤处理
                if (App.Settings.Basic.IsEnableTextMode)
                {
                    // Passed by ref, so the filter can replace the list that htmlItems points to.
                    HtmlAnalysisHelper.HtmlItemImageFilter(ref htmlItems);
                }

                currentItems = htmlItems;
            }

             // ItemsSource and scrolling must be set on the UI thread.
             Dispatcher.BeginInvoke(new Action(() =>
            {
                // Rechecked on the UI thread: if a swipe began while parsing, the result is not
                // bound here.
                if (contentView.IsScrolling)
                {
                    GlobalIndicator.Instance.StopBusy();
                    verticalOffset = 0;
                    return;
                }

                var item = contentView.Items[1] as ContentViewItem;

                var lbView = item.Content as ListBox;

                // Binds only if this list box is still in the middle item; a stale load just stops
                // the indicator.
                if (lbView != null && lbView.Equals(lb))
                {
                    lb.ItemsSource = currentItems;

                    if (verticalOffset != 0)
                    {
                        var sv = lb.FindChild<ScrollViewer>();

                        // The ScrollViewer may not exist yet if the template has not been applied;
                        // then the offset is not applied and stays set.
                        if (sv == null)
                        {
                            return;
                        }

                        sv.ScrollToVerticalOffset(verticalOffset);
                    }
                }

                GlobalIndicator.Instance.StopBusy();

                verticalOffset = 0;
            }));
        }

        #region Event Handler
        
        /// <summary>
        /// Ignored while the bottom bar is open or contentView is scrolling. Speed is cumulative X
        /// divided by elapsed seconds: 120 px in 0.2 s is 600, so it moves to the previous status;
        /// 120 px in 0.5 s is 240, so nothing happens. isDeltaed requires at least one delta, so a
        /// plain tap never counts.
        /// </summary>
        private void page_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            if (bottomBar.State == BottomBarState.Full || bottomBar.State == BottomBarState.FullCompleted)
            {
                return;
            }
            if (contentView.IsScrolling)
            {
                return;
            }

            endTime = System.DateTime.Now;

            var speedX = X / (endTime - startTime).TotalSeconds;
            var speedY = Y / (endTime - startTime).TotalSeconds;

            if (isDeltaed)
            {
                if (speedX > 400)
                {
                    MoveToPrev();
                }
                else if (speedX < -400)
                {
                    MoveToNext();
                }
            }
        }

        /// <summary>
        /// Static gesture state, shared by all page instances and reset in
        /// page_ManipulationStarted.
        /// </summary>
        private static double X = 0;
        private static double Y = 0;
        private static bool isDeltaed = false;
        private static DateTime startTime;
        private static DateTime endTime;

        private void page_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            X = e.CumulativeManipulation.Translation.X;
            Y = e.CumulativeManipulation.Translation.Y;
            isDeltaed = true;
        }

        private void page_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            X = 0;
            Y = 0;
            startTime = System.DateTime.Now;
            isDeltaed = false;
            // Any touch start lets the bottom bar hide itself, given the touched element.
            bottomBar.AutoHide(e.OriginalSource as UIElement);
        }

        void contentView_DoubleTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Double tap goes back only when the setting is on and there is a page to return to.
            if (App.Settings.Basic.IsEnableDoubleTap && NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }

        #endregion

        // Begin Helper Methods

        private void MoveToPrev()
        {
            // The index changes before Scroll so the preload and ScrollCompleted work on the new
            // status. TTS is stopped through the dispatcher. At index 0 only a first-page toast is
            // shown.
            if (index > 0)
            {
                Dispatcher.BeginInvoke(new System.Action(() => ViewModelLocator.Instance.ContentVM.StopTTSPlayer()));

                index--;
                contentView.Scroll(Snapping.Right, 400);
            }
            else
            {
                ToastPrompt.Show("已经是第一页了");
            }
        }

        private void MoveToNext()
        {
            // Upper bound is Count - 1; at the last status only a last-page toast is shown.
            if (index < App.Session.CurrentSectionStatuses.Count - 1)
            {
                Dispatcher.BeginInvoke(new System.Action(() => ViewModelLocator.Instance.ContentVM.StopTTSPlayer()));

                index++;
                contentView.Scroll(Snapping.Left, 400);
            }
            else
            {
                ToastPrompt.Show("已经是最后一页了");
            }
        }

        /// <summary>
        /// 预加载初始化
        /// </summary>
        private void contentView_PreLoadData(object sender, PreLoadDataEventArgs e)
        {
            // Builds only the placeholder for the item being scrolled in; loading waits for
            // ScrollCompleted.
            ContentViewItem item = sender as ContentViewItem;
            ShowArticle(item, true);
        }

        /// <summary>
        /// 左右滑动动画产生滑动效果时触发
        /// </summary>
        private void contentView_ScrollCompleted(object sender, ScrollCompletedEventArgs e)
        {
            // The old item's content is dropped to release it. The new item, already built by the
            // preload, is finished according to its template type instead of being rebuilt by
            // ShowArticle.
            ContentViewItem oldItem = e.oldItem as ContentViewItem;
            ContentViewItem newItem = e.newItem as ContentViewItem;

            if (oldItem != null)
            {
                oldItem.Content = null;
            }

            if (newItem != null)
            {
                if (newItem.Content is ListBox)
                {
                    var lb = newItem.Content as ListBox;
                    if (lb != null)
                    {
                        InitializeLB(lb);
                    }
                }
                else if (newItem.Content is NonArticleTemplate)
                {
                    var template = newItem.Content as NonArticleTemplate;
                    if (template != null)
                    {
                        InitializeNonArticle(template);
                    }
                }
                else if (newItem.Content is WeiboItemTemplate)
                {
                    var template = newItem.Content as WeiboItemTemplate;
                    if (template != null)
                    {
                        InitializeWeibo(template);
                    }
                }
            }
        }

        private void AddBehavior()
        {
            // Reports the span from starttime to now for the current section and status, skipped
            // if either is null. starttime is reset either way, so the next span starts here.
            DateTime endtime = DateTime.Now;
            if (App.Session.CurrentSection != null && App.Session.CurrentStatus != null)
            {
                App.Behavior.AddArticleBehavior(App.Session.CurrentSection.SectionID,
                                                App.Session.CurrentSection.SectionType, 
                                                App.Session.CurrentStatus.ID,
                                                TimeHelper.DateTimeToTimeStamp(starttime).ToString(),
                                                TimeHelper.DateTimeToTimeStamp(endtime).ToString());
            }
            starttime = DateTime.Now;
        }
    }
}
