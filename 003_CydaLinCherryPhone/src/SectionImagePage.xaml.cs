/*
 * An image viewer that shows a section's statuses seven images at a time in a three-item scrolling
 * view. On the first navigation it sets up the session section, from the query string if needed,
 * and initializes SectionImageVM. On every navigation it loads statuses and then fills the centre
 * item with page 1. A swipe moves CurrentPageIndex by one. ScrollCompleted then clears the old
 * item and refills the centre item from the new index. The first and last flags on contentView
 * follow the view model's page checks, and they are refreshed whenever more data is loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Windows.Media.Animation;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.LocalTasks;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Phone.Controls;
using CydaLin.Cherry.Framework.Messages;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Phone.Core;

namespace CydaLin.Cherry.Phone
{
    public partial class SectionImagePage : PhoneApplicationPage
    {
        /// <summary>
        /// Guards the one-time session setup and the view model's Initialize, so a later return to
        /// this instance only reloads the statuses.
        /// </summary>
        private bool isInitialized;
        
        public SectionImagePage()
        {
            InitializeComponent();
            Registe();
            DataContext = ViewModelLocator.Instance.SectionImageVM;
        }

        #region 注册消息
        private void Registe()
        {
            //是否还在加载中
            Messenger.Default.Register<bool>(this, "MsgSectionImagePageLoadedMore", (complated) =>
            {
                UpdateScrollViewState();
            });
        }
        private void UnRegiste()
        {
            Messenger.Default.Unregister<bool>(this, "MsgSectionImagePageLoadedMore");
        }
        #endregion
        protected override void OnRemovedFromJournal(JournalEntryRemovedEventArgs e)
        {
            UnRegiste();
            base.OnRemovedFromJournal(e);
        }
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {

            if (!isInitialized)
            {
                isInitialized = true;
                // An existing session section is reused. Otherwise the query string must hold ID,
                // SectionID, SectionType and SectionTitle, or its indexer throws
                // KeyNotFoundException.
                if (App.Session.CurrentSection == null)
                {
                    App.Session.CurrentSection = new Service.Models.Section
                    {
                        ID = NavigationContext.QueryString["ID"],
                        SectionID = NavigationContext.QueryString["SectionID"],
                        SectionType = NavigationContext.QueryString["SectionType"],
                        Title = NavigationContext.QueryString["SectionTitle"]
                    };
                }
                
                ViewModelLocator.Instance.SectionImageVM.Initialize();
            }

            // InitializeImageTemplate is passed as the callback, so the templates are filled only
            // after LoadStatus has the statuses.
            ViewModelLocator.Instance.SectionImageVM.LoadStatus(() =>
            {
                InitializeImageTemplate();
            });
            StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);
        }
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // The reset, the clearing and detaching the DataContext are queued on the dispatcher.
            // They run after this handler and the base back handling have returned.
            Dispatcher.BeginInvoke(() =>
            {
                ViewModelLocator.Instance.SectionImageVM.ReSet();
                Clear();
                this.DataContext = null;

            });
            base.OnBackKeyPress(e);
        }
        #region 初始化模版
        private void InitializeImageTemplate()
        {
            // With no statuses the method returns before contentView is made visible, so its
            // visibility stays as the XAML set it.
            if (ViewModelLocator.Instance.SectionImageVM.Statuses == null || ViewModelLocator.Instance.SectionImageVM.Statuses.Count == 0)
            {
                return;
            }
            this.contentView.Visibility = Visibility.Visible;
                       
            // contentView holds three ScrollContentItem entries. Index 1 is the centre item, and
            // here it gets page 1.
            DefaultImageTemplate defaultImageTemplate = (contentView.Items[1] as ScrollContentItem).Content as DefaultImageTemplate;
                PreLoadData(defaultImageTemplate, 1);
            }
        #endregion

        #region 上一张下一张加载
        /// <summary>
        /// 上一张下一张加载
        /// </summary>
        private void contentView_PreLoadData(object sender, PreLoadDataEventArgs e)
        {
            // Each Previous snap lowers CurrentPageIndex and each Next snap raises it, but only
            // when the view model allows scrolling in that direction. ScrollCompleted then
            // reloads the centre item from the new index.
            Dispatcher.BeginInvoke(() =>
            {
                // The Direct snaps are handled like the plain ones, and CanScrolling is asked with
                // the plain value. Other snap values change nothing.
                switch (e.snap)
                {
                    case Snapping.Previous:
                    case Snapping.PreviousDirect:
                        {
                            if (ViewModelLocator.Instance.SectionImageVM.CanScrolling(Snapping.Previous))
                            {
                                ViewModelLocator.Instance.SectionImageVM.CurrentPageIndex -= 1;
                            }
                            return;
                        }
                    case Snapping.Next:
                    case Snapping.NextDirect:
                        {
                            if (ViewModelLocator.Instance.SectionImageVM.CanScrolling(Snapping.Next))
                            {
                                ViewModelLocator.Instance.SectionImageVM.CurrentPageIndex += 1;
                            }
                            return;
                        }
                }
            });
        }
        #endregion
        #region 预加载数据
        /// <summary>
        /// 预加载数据
        /// </summary>
        private void PreLoadData(DefaultImageTemplate defaultImageTemplate, int pageIndex)
        {
            // The flags are refreshed before filling, so contentView has the edge state of the
            // page about to show.
            UpdateScrollViewState();
            // Each page fills up to seven template slots, and skip is 7 × (pageIndex − 1). Take
            // pageIndex 3 with 17 statuses: skip is 14, slots 0–2 get statuses 14–16, and slots
            // 3–6 are not touched. Page 1 starts at status 0.
            int pageSize = 7;
            int skip = pageSize * (pageIndex - 1);

            for (int i = 0; i < pageSize; i++)
            {
                if (ViewModelLocator.Instance.SectionImageVM.Statuses.Count > skip + i)
                {
                    string imageUrl = ViewModelLocator.Instance.SectionImageVM.Statuses[skip + i].Image.OriginalUrl;
                    defaultImageTemplate.Initialize(i, imageUrl);
                }
            }       
        }
            

        #endregion

        #region 更新ScrollViewState
        /// <summary>
        /// 更新ScrollViewState
        /// </summary>
        private void UpdateScrollViewState()
        {
            // The four branches together set IsFirstItem to isFirst and IsLastItem to isLast. A
            // section with a single page gets both set to true.
            var isFirst = ViewModelLocator.Instance.SectionImageVM.IsFiretPage();
            var isLast = ViewModelLocator.Instance.SectionImageVM.IsLastPage();
            if (isFirst)
            {
                if (isLast)
                {
                    this.contentView.IsFirstItem = true;
                    this.contentView.IsLastItem = true;
                }
                else
                {
                    this.contentView.IsFirstItem = true;
                    this.contentView.IsLastItem = false;
                }
            }
            else
            {
                if (isLast)
                {
                    this.contentView.IsFirstItem = false;
                    this.contentView.IsLastItem = true;
                }
                else
                {
                    this.contentView.IsFirstItem = false;
                    this.contentView.IsLastItem = false;
                }
            }

            
        }
        #endregion
        #region 清空所有图片
        private void Clear()
        {
            // Empties the templates of all three items, used when leaving the page with the back
            // key.
            DefaultImageTemplate defaultImageTemplate = (contentView.Items[0] as ScrollContentItem).Content as DefaultImageTemplate;
            defaultImageTemplate.Clear();
            defaultImageTemplate = (contentView.Items[1] as ScrollContentItem).Content as DefaultImageTemplate;
            defaultImageTemplate.Clear();

            defaultImageTemplate = (contentView.Items[2] as ScrollContentItem).Content as DefaultImageTemplate;
            defaultImageTemplate.Clear();
        }
        #endregion
        ~SectionImagePage()
        {
            
        }
        #region 滑动操作完成
        /// <summary>
        /// 滑动操作完成
        /// </summary>
        private void contentView_ScrollCompleted(object sender, ScrollCompletedEventArgs e)
        {
            if (this.contentView == null)
                return;
            //清除上一个图片控件数据
            DefaultImageTemplate defaultImageTemplate = (e.oldItem as ScrollContentItem).Content as DefaultImageTemplate;
            // The item scrolled away from is cleared before the statuses are checked, so it is
            // emptied even when there is no data.
            defaultImageTemplate.Clear();

            if (ViewModelLocator.Instance.SectionImageVM.Statuses == null || ViewModelLocator.Instance.SectionImageVM.Statuses.Count == 0)
            {
                return;
            }
            //加载新数据
            DefaultImageTemplate newImageTemplate = (contentView.Items[1] as ScrollContentItem).Content as DefaultImageTemplate;
            if (newImageTemplate != null)
            {
                PreLoadData(newImageTemplate, ViewModelLocator.Instance.SectionImageVM.CurrentPageIndex);
            }
        }
        #endregion
    }
}
