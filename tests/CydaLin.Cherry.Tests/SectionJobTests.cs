/*
 * Drives the phone app through its channel-reading and offline-download flows against the shared
 * test server, one scenario per test. Each test starts a phone through TestPhone, opens a channel
 * by navigation or by the home command, and waits on the list before asserting. List indexes in
 * list.Items include a leading header entry marked IsFirst, while Statuses drops it, so expected
 * counts are one higher than article counts. Toasts are collected per test instance, and Dispose
 * restores the proxy because several tests switch the server off.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Phone;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service.LocalTasks;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using Microsoft.Phone.Shell;
using Xunit;

namespace CydaLin.Cherry.Tests
{
    using Phone = PhoneHost.Phone;

    /// <summary>Reading a channel (lists, groups, pictures, topics) and the offline download.</summary>
    public class SectionJobTests : IDisposable
    {
        /// <summary>
        /// Subscribes when constructed, and xUnit builds a new instance for each test, so every
        /// test sees only the toasts it caused.
        /// </summary>
        readonly ToastLog toasts = new ToastLog();

        public void Dispose()
        {
            toasts.Dispose();
            // Tests that call TestServer.Down leave the default proxy on a closed port, so without
            // this call the next test could not reach the server.
            TestServer.UseProxy();
        }

        /// <summary>Opens a channel as its pinned tile does and waits for its list.</summary>
        static ListBox Open(Phone phone, string identity, string title, int atLeast)
        {
            ListBox list = TestPhone.OpenChannel(phone, identity, title);
            // The WaitFor result is not asserted here, so a list that never fills only fails at
            // the caller's later assertions; callers pass one more than the articles they expect
            // because of the header entry.
            phone.WaitFor(() => list.Items.Count >= atLeast);
            return list;
        }

        static List<Status> Statuses(ItemsControl list)
        {
            // Statuses indexes are one less than list.Items indexes: Items[3] is Statuses[2],
            // which is what the first test relies on.
            return list.Items.Cast<Status>().Where(s => !s.IsFirst).ToList();
        }

        /// <summary>The pictures shown inside an element (not the app's own icons).</summary>
        static IEnumerable<BitmapSource> Pictures(System.Windows.DependencyObject root)
        {
            // Dropping null sources and zero pixel widths keeps only pictures that have actually
            // decoded.
            return Phone.Walk(root).OfType<System.Windows.Controls.Image>().Select(i => i.Source as BitmapSource)
                .Where(b => b != null && b.PixelWidth > 0);
        }

        /// <summary>
        /// The cast throws if the text matches an element that is not an app-bar menu item.
        /// </summary>
        static void Click(Phone phone, string appBarText)
        {
            ((ApplicationBarMenuItem)phone.Find(appBarText)).PerformClick();
        }

        /// <summary>First run, signed in from the wizard to the seeded account.</summary>
        static Phone StartLoggedIn()
        {
            var phone = TestPhone.Start();
            TestPhone.LogInAsReader(phone);
            return phone;
        }

        static ObservableCollection<Status> Stored(Phone phone, string sectionId, string sectionType)
        {
            // Stays null if the task faults, so callers get null rather than an empty collection.
            ObservableCollection<Status> stored = null;
            bool done = false;
            phone.Run(() =>
            {
                var task = new GetStatusLocalTask(new StatusGetBundle { SectionID = sectionId, SectionType = sectionType });
                task.Completed += (s, e) => { stored = e.Result; done = true; };
                // The fault path also sets done, so the wait below ends even when the store read
                // fails.
                task.Faulted += (s, e) => done = true;
                task.Execute();
            });
            phone.WaitFor(() => done);
            return stored;
        }

        [Fact]
        public void OpeningAChannelGetsItsArticlesThenTheNextPage()
        {
            var phone = TestPhone.Start();
            ListBox list = Open(phone, "0_8002", "体育快报", 11);
            List<Status> first = Statuses(list);
            // Ten articles plus the header make the eleven entries awaited above.
            Assert.Equal(10, first.Count);
            Assert.True(((Status)list.Items[0]).IsFirst);

            phone.Scroll("LbStatuses", true);
            Assert.True(phone.WaitFor(() => list.Items.Count > 11));
            List<Status> all = Statuses(list);
            // The first ten entries must stay in place and in order after the next page is
            // appended.
            Assert.Equal(first.Select(s => s.ID), all.Take(10).Select(s => s.ID));
            Assert.Empty(all.Skip(10).Select(s => s.ID).Intersect(first.Select(s => s.ID)));
            // Time is compared as a number, so every appended article must be older than the last
            // article of the first page.
            Assert.All(all.Skip(10), s => Assert.True(long.Parse(s.Time) < long.Parse(first.Last().Time)));

            // Row 3 of the list is the third article, all[2], because row 0 is the header.
            phone.Select("LbStatuses", 3);
            Assert.Equal("ContentPage", phone.Page.GetType().Name);
            Assert.Same(all[2], App.Session.CurrentStatus);
        }

        [Fact]
        public void AfterARecentExitTheStoredListShowsWithoutTheServer_AndAFailedRefreshShowsTheToast()
        {
            var phone = TestPhone.Start();
            List<Status> fetched = Statuses(Open(phone, "0_8001", "国内新闻", 5));
            phone.Back();
            phone.Quit();

            TestServer.Down();
            // The false argument keeps the stored data. With the server down, the list can only
            // come from that store, and the empty toast log shows that opening it made no failing
            // request.
            phone = Phone.Start(false);
            ListBox list = Open(phone, "0_8001", "国内新闻", 5);
            Assert.Equal(fetched.Select(s => s.ID), Statuses(list).Select(s => s.ID));
            Assert.Empty(toasts);

            phone.Scroll("LbStatuses", false);
            Assert.True(phone.WaitFor(() => toasts.Contains("加载失败,请检查网络设置")));
            // The failed refresh must leave the stored articles untouched.
            Assert.Equal(fetched.Count, Statuses(list).Count);
        }

        [Fact]
        public void FollowingAnUnfollowedChannelSubscribesItAndHidesTheButton()
        {
            var phone = TestPhone.Start();
            Open(phone, "0_8002", "体育快报", 4);
            Assert.True(phone.Page.ApplicationBar.IsVisible);

            phone.Tap("添加关注");
            Assert.Contains("关注成功", toasts);
            Assert.False(phone.Page.ApplicationBar.IsVisible);
            Assert.True(UserSectionHelper.Instance.IsSelectedSection(App.Session.CurrentSection));

            phone.Back();
            Open(phone, "0_8002", "体育快报", 4);
            // After the subscription the reopened page gets no app bar at all, not just a hidden
            // one.
            Assert.Null(phone.Page.ApplicationBar);
        }

        [Fact]
        public void AnAuthorsTimelineChannelListsThatAuthorsPosts()
        {
            var phone = TestPhone.Start();
            // The author is taken from the daily list so that its ID can build the timeline
            // identity; two entries means a header and at least one article.
            User author = Statuses(Open(phone, "33_100", "今日热点", 2)).First(x => x.User.UserName == "城市观察员").User;
            phone.Back();

            ListBox list = Open(phone, "41_w4_" + author.ID, author.UserName, 3);
            Assert.Equal(2, Statuses(list).Count);
            Assert.All(Statuses(list), x => Assert.Equal(author.ID, x.User.ID));
        }

        [Fact]
        public void ATopicInTheDailyHotListOpensTheTopicWithItsArticlesAndMore()
        {
            var phone = TestPhone.Start();
            ListBox hot = Open(phone, "33_100", "今日热点", 2);
            // Searching the full Items list gives an index that Select can use directly; requiring
            // it to be above 0 rules out the header.
            int topic = hot.Items.Cast<Status>().ToList().FindIndex(s => s.SectionType == "32");
            Assert.True(topic > 0);

            phone.Select("LbStatuses", topic);
            Assert.Equal("TopicDetailPage", phone.Page.GetType().Name);
            var list = phone.Find<ListBox>("lbTopicStatus");
            Assert.True(phone.WaitFor(() => list.Items.Count == 11));
            Assert.Equal("旅行去哪儿", ViewModelLocator.Instance.TopicDetailsVM.TopicTitle);
            Assert.True(((Status)list.Items[0]).IsFirst);

            phone.Scroll("lbTopicStatus", true);
            Assert.True(phone.WaitFor(() => list.Items.Count > 11));
            // Apart from the header, every entry must have a distinct ID across both pages, so
            // paging adds no duplicates.
            Assert.Equal(list.Items.Count - 1, Statuses(list).Select(s => s.ID).Distinct().Count());
        }

        [Fact]
        public void APictureChannelPagesBySevenLoadsMoreAtTheEndAndOpensAPicture()
        {
            var phone = TestPhone.Start();
            phone.Navigate("/SectionImagePage.xaml?ID=1138207&SectionID=1138207&SectionType=0&SectionTitle=每日美图");
            var vm = ViewModelLocator.Instance.SectionImageVM;
            Assert.True(phone.WaitFor(() => vm.Statuses != null && vm.Statuses.Count > 0));
            // 21 statuses over 3 pages gives seven per page, which the checks after loading more
            // rely on.
            Assert.Equal(21, vm.Statuses.Count);
            Assert.Equal(3, vm.TotalPageNum);

            phone.Swipe("contentView", true);
            phone.Swipe("contentView", true);
            Assert.True(phone.WaitFor(() => vm.TotalPageNum == 4));
            Assert.Equal(3, vm.CurrentPageIndex);
            // Whatever was loaded at the end, the total stays a whole number of seven-item pages.
            Assert.Equal(0, vm.Statuses.Count % 7);

            phone.Tap("image_2");
            Assert.Equal("ViewPicturePage", phone.Page.GetType().Name);
            // The expected status sits at 2 * 7 + 2 = 16 in vm.Statuses.
            Assert.Same(vm.Statuses[2 * 7 + 2], App.Session.CurrentStatus);
        }

        [Fact]
        public void AGroupFromTheAccountListsItsChannelsAndEachOpensItsReaderList()
        {
            var phone = StartLoggedIn();
            // The seeded account holds a group, which is the first section with SubSections.
            Section group = UserSectionHelper.Instance.UserSections.First(s => s.SubSections != null);

            phone.Run(() => ViewModelLocator.Instance.MainVM.SectionSelectCommand.Execute(group));
            Assert.Equal("SectionGroupPage", phone.Page.GetType().Name);
            var channels = phone.Find<ListBox>("lbSubSections");
            Assert.Equal(new[] { "科技快讯", "数码评测" }, channels.Items.Cast<Section>().Select(s => s.Title));

            // Taps the first channel row at a point ten pixels into the row.
            phone.Tap("lbSubSections[0]@10,10");
            Assert.Equal("SectionPage", phone.Page.GetType().Name);
            var list = phone.Find<ListBox>("LbStatuses");
            Assert.True(phone.WaitFor(() => list.Items.Count == 11));
            phone.Scroll("LbStatuses", true);
            // The page grows from 11 to 13 entries, adding two articles, all from the same
            // channel.
            Assert.True(phone.WaitFor(() => list.Items.Count == 13));
            Assert.All(Statuses(list), s => Assert.Equal("科技快讯", s.User.UserName));
        }

        [Fact]
        public void DownloadingTheOfflineChannelsPutsTheirArticlesInTheStore()
        {
            var phone = TestPhone.StartThroughWizard();
            var tips = new List<string>();
            // Records each DownloadTip value as it changes, so the order of progress messages can
            // be checked afterwards.
            App.Downloader.Data.PropertyChanged += (s, e) => { if (e.PropertyName == "DownloadTip") tips.Add(App.Downloader.Data.DownloadTip); };
            phone.Tap("btnOfflineDownLoad");
            Assert.True(phone.WaitFor(() => toasts.Contains("离线下载完成")));

            // Section 100 of type 33 is the daily list opened elsewhere as 0_8002's sibling
            // identity 33_100; four articles are expected in the store.
            ObservableCollection<Status> stored = Stored(phone, "100", "33");
            Assert.Equal(4, stored.Count);
            int channels = App.Downloader.Data.Items.Count;
            // One tip per channel in order: with three channels the tips are 1/3, 2/3 and 3/3.
            Assert.Equal(Enumerable.Range(1, channels).Select(n => "正在下载：" + n + "/" + channels), tips);
            // Every downloaded item must end in state 2.
            Assert.All(App.Downloader.Data.Items, i => Assert.Equal(2, i.State));
            Assert.StartsWith("下载完成，成功更新", App.Downloader.Data.FinishMessage);
            // The third app-bar button shows the start text again once the run is over.
            Assert.Equal("开始下载", ((ApplicationBarMenuItem)phone.Page.ApplicationBar.Buttons[2]).Text);
        }

        [Fact]
        public void TheOfflineChoiceDecidesWhatIsDownloaded_AndACancelledRunStops()
        {
            var phone = TestPhone.StartThroughWizard();
            phone.Tap("btnOfflineDownLoad");
            Assert.True(phone.WaitFor(() => toasts.Contains("离线下载完成")));
            phone.Tap("下载列表");
            var offline = ViewModelLocator.Instance.OfflineSectionVM;
            Assert.True(offline.IsSelectAll);

            phone.Tap("btnSelectAll");
            // With all channels preselected, the select-all button clears every offline flag.
            Assert.All(offline.Sections, x => Assert.False(x.IsOffline));
            phone.Back();
            Assert.Empty(App.Downloader.Data.Items);
            Assert.Equal("请先设置需要离线下载的频道，再进行离线下载。", App.Downloader.Data.FinishMessage);
            // An empty choice leaves nothing to download, so the start item is disabled.
            Assert.False(((ApplicationBarMenuItem)phone.Find("开始下载")).IsEnabled);

            phone.Tap("下载列表");
            phone.Select("LbSections", 0);
            Assert.True(offline.Sections[0].IsOffline);
            phone.Back();
            Assert.Equal(new[] { "今日热点" }, App.Downloader.Data.Items.Select(i => i.Title));

            var messages = new List<string>();
            App.Downloader.Data.PropertyChanged += (s, e) => { if (e.PropertyName == "FinishMessage") messages.Add(App.Downloader.Data.FinishMessage); };
            toasts.Clear();
            // Start and cancel happen within one call on the phone's thread, so the cancel arrives
            // while the run is still flagged as running.
            phone.Run(() =>
            {
                Click(phone, "开始下载");
                Assert.True(App.Downloader.Data.IsRuning);
                Click(phone, "取消下载");
            });
            Assert.Contains("已取消下载！", messages);
            Assert.False(App.Downloader.Data.IsRuning);
            // The completion toast was cleared above, so finding none here shows that the
            // cancelled run did not finish.
            Assert.DoesNotContain("离线下载完成", toasts);
            Assert.True(((ApplicationBarMenuItem)phone.Find("开始下载")).IsEnabled);
        }

        [Fact]
        public void DownloadedArticlesAndPicturesOpenWithTheServerStopped()
        {
            var phone = StartLoggedIn();
            phone.Back();
            phone.Tap("btnOfflineDownLoad");
            // The signed-in account has more channels to fetch, so this wait is given a longer
            // limit of 20.
            Assert.True(phone.WaitFor(() => toasts.Contains("离线下载完成"), 20));
            Assert.Contains(App.Downloader.Data.Items, i => i.Title == "国内新闻");

            TestServer.Down();
            Section news = UserSectionHelper.Instance.GetAllSubSections().First(x => x.SectionID == "8001");
            phone.Run(() => ViewModelLocator.Instance.MainVM.SectionSelectCommand.Execute(news));
            var list = phone.Find<ListBox>("LbStatuses");
            Assert.True(phone.WaitFor(() => list.Items.Count == 5));
            // The +1 turns the Statuses index into a list row, skipping the header.
            int snow = Statuses(list).FindIndex(x => x.LinkContent.Title == "全国多地迎来今冬首场降雪") + 1;
            // The row must show a thumbnail-width picture, which the stopped server could not have
            // supplied.
            Assert.Contains(Pictures(list.ItemContainerGenerator.ContainerFromIndex(snow)), p => p.PixelWidth == ImageHelper.ThumbnailImageWidth);

            phone.Select("LbStatuses", snow);
            Assert.Equal("ContentPage", phone.Page.GetType().Name);
            // The article is read from the second item of the content view.
            var article = (ContentViewItem)phone.Find<ContentViewControl>("contentView").Items[1];
            Assert.True(phone.WaitFor(() => Pictures(article).Any(p => p.PixelWidth == ImageHelper.ContentImageWidth)));
            Assert.Contains("交通部门提醒，雪天路滑，请驾驶员减速慢行，保持车距。", Phone.Texts(article));
        }
    }
}
