/*
 * A list page that shows the statuses of the session's current section, taken from the query
 * string if none is set. A messenger channel chooses the list's item template. Tapping an item
 * opens either topic details or the content viewer. If the section is not yet followed, an app bar
 * with a follow button is built once per page instance. When the user sections are unknown, they
 * are first loaded from local storage. The page resets the view model on deactivation and when it
 * leaves the back stack, where it also drops its message and event registrations.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Phone.Helper;
using Microsoft.Phone.Controls;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.LocalTasks;
using CydaLin.Cherry.Framework.Messages;
using CydaLin.Cherry.Phone.Core;
using Microsoft.Phone.Shell;
namespace CydaLin.Cherry.Phone
{
    public partial class SectionPage : PhoneApplicationPage
    {
        /// <summary>
        /// Makes sure InitAppBar does its work at most once per page instance.
        /// </summary>
        private bool isInitialize;
        private ApplicationBarIconButton addSectionButton;
        
        public SectionPage()
        {
            InitializeComponent();
            Registe();
            DataContext = ViewModelLocator.Instance.SectionVM;
            // The subscription is removed in OnRemovedFromJournal. Until then each deactivation
            // calls DeactivateReset.
            PhoneApplicationService.Current.Deactivated += new EventHandler<DeactivatedEventArgs>(Current_Deactivated);
        }

        void Current_Deactivated(object sender, DeactivatedEventArgs e)
        {
            ViewModelLocator.Instance.SectionVM.DeactivateReset();
        }

        #region 注册消息
        private void Registe()
        {
            // Whenever "InitializeLBTemplate" carries a status, the list's ItemTemplate is
            // replaced with the template CommonUtils picks for it.
            Messenger.Default.Register<Status>(this, "InitializeLBTemplate", (status) =>
            {
                this.LbStatuses.ItemTemplate = CommonUtils.GetDataTemplate(status);
            });
        }
        private void UnRegiste()
        {
            Messenger.Default.Unregister<Status>(this, "InitializeLBTemplate");
        }
        #endregion
        private void LbStatuses_Loaded(object sender, RoutedEventArgs e)
        {
            this.LbStatuses.UpdateLayout();
        }
        
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // section_identity has the form type_id and is split at its first underscore. For
            // example, "5_abc_1" gives type "5" and SectionID "abc_1". Without an underscore,
            // IndexOf returns −1 and Substring(0, −1) throws ArgumentOutOfRangeException.
            if (App.Session.CurrentSection == null)
            {
                string sectionIdentity = NavigationContext.QueryString["section_identity"];
                string sectionTitle = NavigationContext.QueryString["section_title"];
                string sectionId = NavigationContext.QueryString["section_id"];
                int location = sectionIdentity.IndexOf("_");
                string sectionType = sectionIdentity.Substring(0, location);
                string sectionID = sectionIdentity.Substring(location + 1, sectionIdentity.Length - location - 1);
                App.Session.CurrentSection = new Section { ID = sectionId, Title = sectionTitle, SectionID = sectionID, SectionType = sectionType };
            }
            // The app bar depends only on the session section and the user sections, so it is set
            // up before the view model's Initialize.
            InitAppBar();
            ViewModelLocator.Instance.SectionVM.Initialize();
            StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);
        }
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            ImageDLoader.ClearTask(0);
            base.OnNavigatedFrom(e);
        }
        protected override void OnRemovedFromJournal(JournalEntryRemovedEventArgs e)
        {
            UnRegiste();
            this.DataContext = null;
            PhoneApplicationService.Current.Deactivated -= new EventHandler<DeactivatedEventArgs>(Current_Deactivated);//导航走的时候,可以去掉
            ViewModelLocator.Instance.SectionVM.Reset();
            base.OnRemovedFromJournal(e);
        }

        private void LbStatuses_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedIndex back to −1 at the end raises this event again. This check ends
            // that second call, and the reset lets the same item be tapped again.
            if (LbStatuses.SelectedIndex == -1)
                return;
            if (App.Session.CurrentSection == null)
                return;
            // Only items above index 0 open a page. Selecting the first item just clears the
            // selection.
            if (LbStatuses.SelectedIndex > 0)
            {
                Status status = LbStatuses.SelectedItem as Status;
                status.IsRead = 1;

                // A status of SectionType "32" becomes the current section and opens topic
                // details. Any other status is opened in ContentPage, with OriginalStatuses as the
                // session list.
                if (status.SectionType != null && status.SectionType.Equals("32"))
                {
                    App.Session.CurrentSection = new Section() { ID = status.ID, Title = "热点话题", SectionID = status.SectionID, SectionType = status.SectionType };
                    NavigationService.Navigate(new Uri(String.Format("/TopicDetailsPage.xaml", new object[] { }), UriKind.Relative));
                }
                else
                {
                    App.Session.CurrentStatus = status;
                    App.Session.CurrentSectionStatuses = ViewModelLocator.Instance.SectionVM.OriginalStatuses;
                    // The index passed is the status's position in OriginalStatuses. IndexOf gives
                    // −1 if the status is not in that list.
                    NavigationService.Navigate(new Uri("/ContentPage.xaml?index=" + App.Session.CurrentSectionStatuses.IndexOf(status), UriKind.Relative));
                }
            }
            LbStatuses.SelectedIndex = -1;
        }

        #region 初始化菜单
        public void InitAppBar()
        {
            if (isInitialize)
            {
                return;
            }
            isInitialize = true;
            //如果菜单为空，则创建菜单
            if (this.ApplicationBar == null)
            {
                //如果没有获取到用户订阅源，查询获取
                if (UserSectionHelper.Instance.UserSections == null)
                {
                    //查询用户订阅源
                        GetUserSectionLocalTask getter = new GetUserSectionLocalTask();
                        // A non-empty result is stored and then gets SectionUpdateOf3_1_0_Version.
                        // A null or empty result becomes a new empty collection, so UserSections
                        // is never null afterwards.
                        getter.Completed += delegate(object sender, Service.Async.CompleteEventArgs<ObservableCollection<Section>> e)
                        {
                            //从本地数据库获取成功
                            if (e.Result != null && e.Result.Count > 0)
                            {
                                UserSectionHelper.Instance.UserSections = e.Result;
                                //3.0.0升级到3.1.0需要本地修正数据
                                UserSectionHelper.Instance.SectionUpdateOf3_1_0_Version();
                            }
                            else
                            {
                                //获取不到订阅源生成新的订阅源列表
                                UserSectionHelper.Instance.UserSections = new ObservableCollection<Section>();
                            }
                            // AppBarDo changes UI elements, so it is queued on the page's
                            // Dispatcher.
                            Dispatcher.BeginInvoke(()=>{AppBarDo();});
                        };
                        getter.Execute();
                }
                else
                {
                    AppBarDo();
                }
            }
        }

        private void AppBarDo()
        {
            //检查当前是否已经订阅
            bool selected = UserSectionHelper.Instance.IsSelectedSection(App.Session.CurrentSection);
            // A section already followed gets no app bar at all.
            if (!selected)
            {
                // The 36-pixel bottom margin leaves room for the bar. It goes back to 0 once the
                // section is followed.
                this.LbStatuses.Margin = new Thickness(24, 0, 0, 36);
                this.ApplicationBar = new ApplicationBar();
                // Alpha 204 of 255 makes the background 80% opaque black, and the bar's Opacity of
                // 0.8 is applied on top of that.
                this.ApplicationBar.BackgroundColor = Color.FromArgb(204, 0, 0, 0);
                this.ApplicationBar.Opacity = 0.8;
                addSectionButton = new ApplicationBarIconButton(new Uri("/Assets/Images/appbar.add.rest.png", UriKind.Relative));
                addSectionButton.Text = "添加关注";
                addSectionButton.Click += delegate
                {
                    // The section is added, saved locally and then synced. The bar is only hidden
                    // afterwards, and the button stays in it.
                    UserSectionHelper.Instance.SetUserSection(App.Session.CurrentSection);
                    UserSectionHelper.Instance.PersistUserSection();
                    UserSectionHelper.Instance.SyncUserSection(SectionSyncType.SectionModified, true);
                    ToastPrompt.Show("关注成功");
                    this.LbStatuses.Margin = new Thickness(24, 0, 0, 0);
                    this.ApplicationBar.IsVisible = false;
                };
                this.ApplicationBar.Buttons.Add(addSectionButton);
                // Each colour channel is 255 − Luminance. Luminance 0 gives white, 255 gives black
                // and 55 gives (200, 200, 200).
                this.ApplicationBar.ForegroundColor = Color.FromArgb(255, (byte)(255 - App.Settings.Basic.Luminance), (byte)(255 - App.Settings.Basic.Luminance), (byte)(255 - App.Settings.Basic.Luminance));            
            }
            
        }

        #endregion
        ~SectionPage()
        {
            
        }
    }
}
