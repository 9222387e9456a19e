/*
 * Checks the channel centre: its recommended, ranked and category tabs, subscribing by tapping a
 * row's mark, the sub-section lists, the search pages and the import of reader folders. Tests open
 * the centre from a fresh start, tap or select rows by list name, index and point, and read the
 * result from the row's mark image, from the subscribed titles that Mine returns, or from the list
 * that OnServer fetches for this device. Leaving the centre saves the subscriptions, and sends
 * them to the server only when the last sync is over half an hour old. Find throws
 * ArgumentException for a control that is not on the page, and the tests use this to show a list
 * is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Phone;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service.Models;
using Xunit;

namespace CydaLin.Cherry.Tests
{
    using Phone = PhoneHost.Phone;

    /// <summary>The channel centre: its three tabs, subscribing, the sub-section lists, search and the reader folders.</summary>
    public class SectionCenterJobTests
    {
        const string Mark = "@440,40"; // the subscribe mark at the right of a row

        /// <summary>
        /// A start without the wizard, then the channel centre.
        /// </summary>
        static Phone OpenCentre()
        {
            var phone = TestPhone.Start();
            phone.Tap("btnSectionManagement");
            Assert.IsType<SectionCenterPage>(phone.Page);
            return phone;
        }

        static Section Item(Phone phone, string list, int index)
        {
            // The row's bound Section object, not its visual element.
            return (Section)phone.Find<ListBox>(list).Items[index];
        }

        /// <summary>The source of the last picture in the row: the subscribe mark.</summary>
        static string MarkOf(Phone phone, string row)
        {
            // The last Image found in the row's visual tree is taken as the subscribe mark.
            var image = Phone.Walk(phone.Find<DependencyObject>(row)).OfType<System.Windows.Controls.Image>().Last();
            return ((BitmapImage)image.Source).UriSource.OriginalString;
        }

        static string[] Mine()
        {
            // The titles of the subscribed channels, in the order the user list holds them.
            return UserSectionHelper.Instance.UserSections.Where(s => s.IsSelect).Select(s => s.Title).ToArray();
        }

        /// <summary>The channel ids the server holds for this phone (the list the app synced).</summary>
        static string[] OnServer()
        {
            // The device ID is escaped because it goes into the query string.
            string json = TestServer.Get("http://api.feedreader.example/i/section/syncsections?udid=" + Uri.EscapeDataString(PhoneInfoHelper.GetDeviceID()));
            var data = JsonNode.Parse(json)?["data"]?.AsArray();
            // A missing or null data field gives an empty array instead of an exception.
            return data == null ? new string[0] : data.Select(n => (string)n["sectionid"]).ToArray();
        }

        [Fact]
        public void ASubscribedRecommendedChannelIsSyncedOnLeaving()
        {
            var phone = OpenCentre();
            Section section = Item(phone, "lbSectionRecommend", 3);
            phone.Tap("lbSectionRecommend[3]" + Mark);
            Assert.True(section.IsSelect);
            // the last sync (at start) was half an hour ago
            PersistData.AddOrUpdateValue("LastSyncSectionTime", DateTime.Now.AddMinutes(-31).Ticks);
            phone.Back();
            Assert.IsType<MainPage>(phone.Page);
            // The server then holds only the one channel subscribed here.
            Assert.Equal(new[] { section.SectionID }, OnServer());
        }

        [Fact]
        public void TabsFillOnViewAndTheMarkFollowsEachTap()
        {
            var phone = OpenCentre();
            Assert.True(phone.Find<ListBox>("lbSectionRecommend").Items.Count > 1);
            // Recommended rows come with their sub-sections already loaded.
            Assert.NotNull(((Section)phone.Find<ListBox>("lbSectionRecommend").Items[0]).SubSections);
            Assert.True(phone.WaitFor(() => ViewModelLocator.Instance.SectionCenterVM.CurrentPollingSectionIndex >= 0));
            // The category list stays empty until its tab is viewed.
            Assert.Empty(phone.Find<ListBox>("lbSectionClassify").Items);

            phone.Select("pivotSection", 1);
            Assert.NotEmpty(phone.Find<ListBox>("lbSectionRankTop").Items);
            // Only one ranking list exists at a time; the other is not on the page.
            Assert.Throws<ArgumentException>(() => phone.Find("lbSectionRankNews"));
            phone.Tap("radioBtnNewList");
            Assert.NotEmpty(phone.Find<ListBox>("lbSectionRankNews").Items);
            Assert.Throws<ArgumentException>(() => phone.Find("lbSectionRankTop"));

            phone.Select("pivotSection", 2);
            var classify = phone.Find<ListBox>("lbSectionClassify").Items.Cast<Section>().ToList();
            // The first category is the user's own channels.
            Assert.Equal("已订频道", classify[0].Title);
            Assert.True(classify.Count > 1);

            string select = (string)Application.Current.Resources["CherryImageSectionSelect"];
            string unselect = (string)Application.Current.Resources["CherryImageSectionUnSelect"];
            Section news = Item(phone, "lbSectionRankNews", 0);
            Assert.Equal(unselect, MarkOf(phone, "lbSectionRankNews[0]"));
            phone.Tap("lbSectionRankNews[0]" + Mark);
            Assert.Equal(select, MarkOf(phone, "lbSectionRankNews[0]"));
            phone.Tap("lbSectionRankNews[0]" + Mark);
            Assert.Equal(unselect, MarkOf(phone, "lbSectionRankNews[0]"));
            // Two taps leave the channel unsubscribed.
            Assert.DoesNotContain(news.Title, Mine());

            // the left part of a row opens the channel instead
            phone.Tap("lbSectionRankNews[0]@50,40");
            Assert.IsNotType<SectionCenterPage>(phone.Page);
            // The channel opened is the same object as the row's.
            Assert.Same(news, App.Session.CurrentSection);
        }

        [Fact]
        public void LeavingKeepsOnlyTheSubscribedAndTheHomePageFollows()
        {
            var phone = OpenCentre();
            Section first = Item(phone, "lbSectionRecommend", 2), second = Item(phone, "lbSectionRecommend", 3);
            phone.Tap("lbSectionRecommend[2]" + Mark);
            phone.Tap("lbSectionRecommend[3]" + Mark);
            // Row 2 is tapped twice and row 3 once, so only row 3 stays subscribed.
            phone.Tap("lbSectionRecommend[2]" + Mark);
            phone.Back();
            Assert.Equal(new[] { second.Title }, UserSectionHelper.Instance.UserSections.Select(s => s.Title));
            // within half an hour of the start's sync leaving only saves: the server keeps the start's (empty) list
            Assert.Empty(OnServer());
            phone.Tap("btnDarkMode");
            var home = Phone.Texts(phone.Find<DependencyObject>("LongListSelector")).ToList();
            Assert.Contains(second.Title, home);
            Assert.DoesNotContain(first.Title, home);

            // the saved list is what a new start reads
            phone = Phone.Start(false);
            // The user sections load after the start, so the test waits for them.
            Assert.True(phone.WaitFor(() => UserSectionHelper.Instance.UserSections != null));
            Assert.Equal(new[] { second.Title }, UserSectionHelper.Instance.UserSections.Select(s => s.Title));
        }

        [Fact]
        public void SubSectionsOfACategoryMyChannelsAndSocialEntries()
        {
            var phone = OpenCentre();
            phone.Select("pivotSection", 2);
            phone.Tap("lbSectionClassify[1]@50,40");
            Assert.IsType<SubSectionPage>(phone.Page);
            var channels = phone.Find<ListBox>("ListBox").Items.Cast<Section>().ToList();
            Assert.NotEmpty(channels);
            phone.Tap("ListBox[0]" + Mark);
            phone.Tap("ListBox[1]" + Mark);
            // Subscriptions are listed in the order they were tapped.
            Assert.Equal(new[] { channels[0].Title, channels[1].Title }, Mine());

            phone.Back();
            // Category 0 opens the user's own channels, whose list can be reordered.
            phone.Tap("lbSectionClassify[0]@50,40");
            phone.Drag("ReorderListBox", 1, 0);
            // Dragging row 1 to position 0 swaps the two subscriptions.
            Assert.Equal(new[] { channels[1].Title, channels[0].Title }, Mine());

            phone.Back();
            var opened = new List<string>();
            // Records each address the frame navigates to.
            phone.App.RootFrame.Navigated += (s, e) => opened.Add(e.Uri.OriginalString);
            phone.Tap("btnSocialSection");
            Assert.Equal("新浪微博", Item(phone, "ListBox", 1).Title);
            phone.Tap("ListBox[1]" + Mark);
            // Tapping a social entry's mark opens the account login for that service.
            Assert.Contains("/OpenAccountLogin.xaml?AuthorizeType=SinaWeibo", opened);
        }

        [Fact]
        public void SearchFindsAndSubscribesButRefusesAnEmptyKeywordOrAnUnboundAccount()
        {
            var phone = OpenCentre();
            using (var toasts = new ToastLog())
            using (var messages = new MessageLog())
            {
                phone.Tap("btnCustomAdd");
                phone.Key("phoneTxt", System.Windows.Input.Key.Enter);
                // An empty keyword gives only this toast.
                Assert.Equal(new[] { "请先输入关键字再进行搜索" }, toasts);
                phone.Text("phoneTxt", "科技");
                phone.Select("pivotResult", 1);
                phone.Key("phoneTxt", System.Windows.Input.Key.Enter);
                // The second result tab needs a bound account, so no list is shown.
                Assert.Equal("请先绑定帐号", toasts.Last());
                Assert.Throws<ArgumentException>(() => phone.Find("lbSections"));

                phone.Select("pivotResult", 0);
                phone.Key("phoneTxt", System.Windows.Input.Key.Enter);
                // The first tab searches without an account.
                Section found = Item(phone, "lbSections", 0);
                Assert.Contains("科技", found.Title);
                phone.Select("lbSections", 0);
                // Selecting a found row subscribes it.
                Assert.True(found.IsSelect);
                Assert.Equal(new[] { found.Title }, Mine());

                phone.Back();
                phone.Tap("btnSearch");
                phone.Text("phoneTxtSearchContent", "  ");
                phone.Key("phoneTxtSearchContent", System.Windows.Input.Key.Enter);
                // The other search box shows a message instead of a toast, and whitespace counts
                // as empty.
                Assert.Equal(new[] { "请先输入关键字再进行搜索" }, messages.Texts);
                phone.Text("phoneTxtSearchContent", "科技");
                phone.Key("phoneTxtSearchContent", System.Windows.Input.Key.Enter);
                // The channel subscribed above shows as subscribed in these results.
                Assert.True(Item(phone, "lbSections", 0).IsSelect);
                phone.Text("phoneTxtSearchContent", "没有这个订阅源");
                phone.Key("phoneTxtSearchContent", System.Windows.Input.Key.Enter);
                // A keyword with no match shows the no-result panel.
                Assert.NotNull(phone.Find("PanelNoResult"));
            }
        }

        [Fact]
        public void ReaderFoldersNeedSignInThenOpenTheirFeeds()
        {
            var phone = OpenCentre();
            phone.Tap("btnImportFromReader");
            phone.Tap("btnCydaLinReader");
            Assert.IsType<LoginPage>(phone.Page);
            TestPhone.LogIn(phone, "reader@cherry.example", "cherry");
            Assert.True(App.Settings.IsLoggedOn);
            // Login may already have left the login page, so Back is used only if it is still
            // shown.
            if (phone.Page is LoginPage) phone.Back();

            phone.Tap("btnCydaLinReader");
            var folder = (Folder)phone.Find<ListBox>("lbCydaLinReader").Items[0];
            phone.Select("lbCydaLinReader", 0);
            Assert.IsType<SubSectionPage>(phone.Page);
            // The folder opened becomes the session's reader section.
            Assert.Equal(folder.FolderID, App.Session.ReaderSection.SectionID);
            // The sub-section page lists the folder's feeds in the folder's order.
            Assert.Equal(folder.SubFolder.Select(s => s.Title), phone.Find<ListBox>("ListBox").Items.Cast<Section>().Select(s => s.Title));

            phone.Back();
            phone.Tap("btnCydaLinReader");
            // After coming back, a second tap on the button does not show the folder list.
            Assert.Throws<ArgumentException>(() => phone.Find("lbCydaLinReader"));
        }
    }
}
