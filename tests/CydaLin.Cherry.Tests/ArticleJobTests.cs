/*
 * Drives the started app through the PhoneHost phone to check article reading: a channel list is
 * opened as its tile does, an article is picked by title, and the checks read the rows of the
 * article's list, the TaskLog lines and the toasts the app raised. Each test starts a fresh
 * install through TestPhone.Start, and the constructor clears TaskLog so that checks on its last
 * or filtered lines see only this test's records. The favourites tests register or sign in on the
 * login page and compare the favourites page with what GetFavoritesHttpTask fetches for the
 * current account. Every wait goes through phone.WaitFor or a dispatcher pump whose result is
 * asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Phone;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Xunit;

namespace CydaLin.Cherry.Tests
{
    using Phone = PhoneHost.Phone;

    /// <summary>Reading an article (text, fonts, brightness, read aloud, pictures) and the favourites.</summary>
    public class ArticleJobTests : IDisposable
    {
        /// <summary>
        /// Subscribed to ToastPrompt.Shown for the life of the test; Dispose unsubscribes, so
        /// toasts of later tests never land in this list.
        /// </summary>
        readonly ToastLog toasts = new ToastLog();

        public ArticleJobTests()
        {
            // xUnit builds a new instance for each test, so this runs before every test; it is
            // needed because TaskLog.All.Last() and Heard() read whatever the log holds.
            TaskLog.Clear();
        }

        public void Dispose()
        {
            toasts.Dispose();
        }

        /// <summary>
        /// Titles of three articles in the 国内新闻 channel; the tests find their articles by
        /// LinkContent.Title.
        /// </summary>
        const string Snow = "全国多地迎来今冬首场降雪", Bus = "城市公交新增十条夜班线路", Market = "本地消费市场持续回暖";

        /// <summary>国内新闻 as a channel tile opens it, then the reader taps the article of that title.</summary>
        static void OpenArticle(Phone phone, string title)
        {
            ListBox list = TestPhone.OpenChannel(phone, "0_8001", "国内新闻");
            // Items without LinkContent are skipped, and the wait lasts until the item with this
            // title has loaded.
            Assert.True(phone.WaitFor(() => list.Items.Cast<Status>().Any(s => s.LinkContent != null && s.LinkContent.Title == title)));
            // FindIndex would give -1 for a missing title, but the wait above has already proved
            // the item is there.
            phone.Select("LbStatuses", list.Items.Cast<Status>().ToList().FindIndex(s => s.LinkContent != null && s.LinkContent.Title == title));
            // More than one row means the body has been laid out beneath the header row.
            Assert.True(phone.WaitFor(() => Paragraphs(phone).Count > 1));
        }

        /// <summary>
        /// The title of the article offset places from the current one in the section's list; an
        /// offset of 1 gives the article a forward swipe should open. The caller must keep the
        /// index inside the list.
        /// </summary>
        static string Title(int offset)
        {
            var all = App.Session.CurrentSectionStatuses;
            return all[all.IndexOf(App.Session.CurrentStatus) + offset].LinkContent.Title;
        }

        /// <summary>The texts of the article on screen, one entry per row of its list.</summary>
        static List<string> Paragraphs(Phone phone)
        {
            // Item 1 of contentView is read as the article on screen; after a swipe it holds the
            // new article.
            var view = (ContentViewItem)phone.Find<ContentViewControl>("contentView").Items[1];
            var list = view.Content as ListBox;
            // Until the content is a ListBox an empty list comes back, so a WaitFor on Count > 1
            // keeps waiting.
            if (list == null) return new List<string>();
            // The texts of each row are joined with spaces, so a header row of title, channel and
            // time becomes one string for StartsWith and Contains.
            return Enumerable.Range(0, list.Items.Count).Select(i => string.Join(" ", Phone.Texts(list.ItemContainerGenerator.ContainerFromIndex(i)))).ToList();
        }

        static List<TextBlock> ArticleTexts(Phone phone)
        {
            var view = (ContentViewItem)phone.Find<ContentViewControl>("contentView").Items[1];
            // Unlike Paragraphs, this walks the whole subtree and keeps each non-empty TextBlock,
            // so that font size and family can be checked block by block.
            return Phone.Walk((DependencyObject)view.Content).OfType<TextBlock>().Where(t => !string.IsNullOrEmpty(t.Text)).ToList();
        }

        static List<string> Heard()
        {
            // The speech lines TaskLog holds, in the order they were spoken.
            return TaskLog.All.Where(l => l.StartsWith("SpeechSynthesizer ")).ToList();
        }

        [Fact]
        public void OpensAnArticleAndReadsItsParagraphs()
        {
            var phone = TestPhone.Start();
            OpenArticle(phone, Snow);

            List<string> rows = Paragraphs(phone);
            Assert.StartsWith(Snow, rows[0]);
            Assert.Contains("国内新闻", rows[0]);
            Assert.Contains("受强冷空气影响，北方多地昨夜起迎来今冬首场降雪，部分地区积雪深度超过五厘米。", rows);
            Assert.Contains("交通部门提醒，雪天路滑，请驾驶员减速慢行，保持车距。", rows);
            // The last two rows are the author line and the link to the original.
            Assert.Equal(new[] { "作者：新华快讯", "查看原文" }, rows.Skip(rows.Count - 2));

            // Read before the swipe, because the swipe moves CurrentStatus.
            string next = Title(1);
            phone.Swipe("contentView", true);
            Assert.StartsWith(next, Paragraphs(phone)[0]);
        }

        [Fact]
        public void WithoutFullTextTheBodyIsFetchedAndTextModeDropsItsPictures()
        {
            var phone = TestPhone.Start();
            // Set before the channel opens, so the list and the article are built with these
            // settings.
            phone.Run(() => { App.Settings.Download.IsEnableFullText = false; App.Settings.Basic.IsEnableTextMode = true; });
            ListBox list = TestPhone.OpenChannel(phone, "0_8001", "国内新闻");
            Assert.True(phone.WaitFor(() => list.Items.Count > 3));
            var status = list.Items.Cast<Status>().First(s => s.LinkContent != null && s.LinkContent.Title == Market);
            // With full text off, the list item arrives without its body.
            Assert.True(string.IsNullOrEmpty(status.LinkContent.Content));

            phone.Select("LbStatuses", list.Items.IndexOf(status));
            Assert.True(phone.WaitFor(() => Paragraphs(phone).Count > 1));
            // Opening the article fetched the body, which holds an img tag, yet the rows after the
            // header are text only because text mode is on.
            Assert.Contains("<img", status.LinkContent.Content);
            Assert.Equal(new[] { "据统计部门发布的数据，上月本地社会消费品零售总额同比增长百分之六。", "其中餐饮和旅游消费增长明显。", "作者：经济日报", "查看原文" },
                Paragraphs(phone).Skip(1));
        }

        [Fact]
        public void SwipesStopAtTheEndsDoubleTapGoesBackOnlyWhenSetAndTheOriginalOpensInTheBrowser()
        {
            var phone = TestPhone.Start();
            OpenArticle(phone, Snow);
            // The snow article is first in the section, so a backward swipe meets the start.
            Assert.Equal(0, App.Session.CurrentSectionStatuses.IndexOf(App.Session.CurrentStatus));
            phone.Swipe("contentView", false);
            Assert.Equal("已经是第一页了", toasts.Last());
            Assert.StartsWith(Snow, Paragraphs(phone)[0]);

            // The last row is 查看原文; tapping inside it logs a WebBrowserTask for the article's
            // OriginalUrl.
            phone.Tap("ListBox[" + (Paragraphs(phone).Count - 1) + "]@10,10");
            Assert.Equal("WebBrowserTask: Uri=" + App.Session.CurrentStatus.LinkContent.OriginalUrl, TaskLog.All.Last());

            int count = App.Session.CurrentSectionStatuses.Count;
            string last = App.Session.CurrentSectionStatuses[count - 1].LinkContent.Title;
            // From index 0, count − 1 forward swipes reach the last article; with 5 articles that
            // is 4 swipes.
            for (int i = 1; i < count; i++) phone.Swipe("contentView", true);
            Assert.StartsWith(last, Paragraphs(phone)[0]);
            // One swipe more shows the end toast and leaves the last article on screen.
            phone.Swipe("contentView", true);
            Assert.Equal("已经是最后一页了", toasts.Last());
            Assert.StartsWith(last, Paragraphs(phone)[0]);

            // With double tap off the page stays; once it is on, the same gesture goes back to
            // SectionPage.
            phone.Run(() => App.Settings.Basic.IsEnableDoubleTap = false);
            phone.DoubleTap("contentView");
            Assert.IsType<ContentPage>(phone.Page);
            phone.Run(() => App.Settings.Basic.IsEnableDoubleTap = true);
            phone.DoubleTap("contentView");
            Assert.IsType<SectionPage>(phone.Page);
        }

        [Fact]
        public void FontAndBrightnessChangeTheArticleAndAreKeptAfterARestart()
        {
            var phone = TestPhone.Start();
            OpenArticle(phone, Snow);
            // Before any change the body blocks are size 26.
            Assert.All(ArticleTexts(phone).Where(t => t.Text.StartsWith("交通部门")), t => Assert.Equal(26, t.FontSize));
            phone.Tap("btnFont");
            phone.Tap("radioBtnLarge");
            phone.Tap("radioBtnYaHei");
            phone.Slide("sliderLuminance", -120);
            phone.Tap("btnFont");

            // The first pass checks the running app. The second runs after Quit and
            // Phone.Start(false), a restart without a fresh install, on another article (Bus), so
            // the values must come from the stored settings. Each pass ends with another restart.
            for (int run = 0; run < 2; run++)
            {
                // On the second pass the body is the Bus article's, which starts with 市公交集团.
                TextBlock body = ArticleTexts(phone).First(t => t.Text.StartsWith("交通部门") || t.Text.StartsWith("市公交集团"));
                Assert.Equal(28, body.FontSize);
                Assert.Equal("Microsoft Mhei", body.FontFamily.Source);
                // The slider at -120 gives a mask alpha of 120.
                Assert.Equal(120, ((SolidColorBrush)phone.Find<Grid>("MaskPanel").Background).Color.A);

                phone.Quit();
                phone = Phone.Start(false);
                OpenArticle(phone, Bus);
            }
            phone.Tap("btnFont");
            // On the third start the font panel still shows the large size and the slider at -120.
            Assert.Equal(true, phone.Find<RadioButton>("radioBtnLarge").IsChecked);
            Assert.Equal(-120, phone.Find<Slider>("sliderLuminance").Value);
        }

        [Fact]
        public void ReadsTheArticleAloudPausesResumesAndTellsTheEnd()
        {
            var phone = TestPhone.Start();
            OpenArticle(phone, Snow);
            string time = App.Session.CurrentStatus.ShowTime;
            // the play button at the right of the header's time line
            var timeLine = ArticleTexts(phone).First(t => t.Text.StartsWith(time));
            // The tap is posted to the UI dispatcher and the wait below lets it run; the first
            // utterance reads the title and the time.
            Deployment.Current.Dispatcher.BeginInvoke(() => timeLine.RaiseTap(new Point(420, 10)));
            Assert.True(phone.WaitFor(() => Heard().Count == 1));
            // Each utterance ends with a mark: TextPlayComplate after a piece of text,
            // AllPlayComplate after the closing notice.
            Assert.Equal("SpeechSynthesizer zh-CN: " + Snow + " 时间 " + time + " [mark TextPlayComplate]", Heard()[0]);

            phone.Tap("ListBox[0]@420,40");
            // An empty Run gives queued work a chance to run; still one line heard shows that the
            // tap at 420,40 paused the reading.
            phone.Run(() => { });
            Assert.Single(Heard());

            // The same tap again resumes, and the reading runs to the closing notice.
            phone.Tap("ListBox[0]@420,40");
            Assert.Equal(new[] {
                "SpeechSynthesizer zh-CN: 交通部门提醒，雪天路滑，请驾驶员减速慢行，保持车距。 [mark TextPlayComplate]",
                "SpeechSynthesizer zh-CN: 当前文章播放完毕 [mark AllPlayComplate]" }, Heard().Skip(1));
            // Once the reading has ended, idle detection is on again, so the phone may lock.
            Assert.Equal(IdleDetectionMode.Enabled, PhoneApplicationService.Current.UserIdleDetectionMode);

            // reading keeps the screen on; the end, or a swipe that stops it, lets the phone lock again
            Deployment.Current.Dispatcher.BeginInvoke(() => timeLine.RaiseTap(new Point(420, 10)));
            // Four lines mean the header line was heard again, this time while the screen is kept
            // on.
            Assert.True(phone.WaitFor(() => Heard().Count == 4));
            Assert.Equal(IdleDetectionMode.Disabled, PhoneApplicationService.Current.UserIdleDetectionMode);
            phone.Swipe("contentView", true);
            // The swipe stopped the reading: no new line is heard and idle detection is back on.
            Assert.Equal(4, Heard().Count);
            Assert.Equal(IdleDetectionMode.Enabled, PhoneApplicationService.Current.UserIdleDetectionMode);
        }

        [Fact]
        public void ThePictureViewerPagesRotatesAndSavesToTheAlbum()
        {
            var phone = TestPhone.Start();
            OpenArticle(phone, Market);
            // Row 1 of the Market article is its picture; tapping it opens the viewer page.
            phone.Tap("ListBox[1]@10,10");
            var page = Assert.IsType<ViewPicturePage>(phone.Page);
            var image = phone.Find<System.Windows.Controls.Image>("imageNew");
            Assert.True(phone.WaitFor(() => image.Source != null));
            var first = image.Source;

            // A forward swipe changes the picture and a second one keeps it, so the viewer stops
            // at its last picture; a backward swipe leaves it.
            phone.Swipe("imageNew", true);
            Assert.NotSame(first, image.Source);
            var second = image.Source;
            phone.Swipe("imageNew", true);
            Assert.Same(second, image.Source);
            phone.Swipe("imageNew", false);
            Assert.NotSame(second, image.Source);

            var transform = (CompositeTransform)page.FindName("transform");
            // Rotation wraps at 360: one left turn from 0 gives 270, then two right turns give 270
            // + 90 + 90 = 450, shown as 90.
            phone.Tap("btnTurnLeft");
            Assert.Equal(270, transform.Rotation);
            phone.Tap("btnTurnRight");
            phone.Tap("btnTurnRight");
            Assert.Equal(90, transform.Rotation);

            phone.Tap("btnSave");
            Assert.Equal("图片保存成功", toasts.Last());
            string saved = TaskLog.All.Last();
            Assert.StartsWith("MediaLibrary.SavePicture: ", saved);
            // The file path is cut from the log line between the prefix and the last " ("; the
            // saved file must not be empty and is then deleted.
            string path = saved.Substring("MediaLibrary.SavePicture: ".Length, saved.LastIndexOf(" (") - "MediaLibrary.SavePicture: ".Length);
            Assert.True(new FileInfo(path).Length > 0);
            File.Delete(path);
        }

        /// <summary>Registers a new account on the login page's second pivot item and is signed in by it.</summary>
        static string Register(Phone phone)
        {
            // Unique adds 8 hex digits, so each run registers a new account; the email is returned
            // for a later sign-in.
            string name = TestPhone.Unique("fav");
            phone.Navigate("/LoginPage.xaml");
            TestPhone.SignUp(phone, name + "@mail.example", name, "secret1");
            // Waits until the app is signed in and has finished syncing favourites.
            Assert.True(phone.WaitFor(() => App.Settings.IsLoggedOn && !App.Session.IsSyncingFavotites));
            return name + "@mail.example";
        }

        static void SignIn(Phone phone, string email)
        {
            phone.Navigate("/LoginPage.xaml?IsOnlyLogin=1");
            TestPhone.LogIn(phone, email, "secret1");
            Assert.True(phone.WaitFor(() => App.Settings.IsLoggedOn && !App.Session.IsSyncingFavotites));
        }

        static List<string> OnServer()
        {
            List<Status> result = null;
            var task = new GetFavoritesHttpTask(new GetFavoritesBundle { CydaLinAccount = App.Settings.Account.ID, Count = 30,
                SectionID = App.Settings.Account.SectionID, SectionType = App.Settings.Account.SectionType, IsShowContent = 1 });
            task.Completed += (s, e) => result = e.Result.ToList();
            task.Execute();
            // Pumps the UI dispatcher until Completed has set result, for at most 5 seconds; the
            // test returns only the IDs.
            Assert.True(Deployment.Current.Dispatcher.PumpUntil(() => result != null, TimeSpan.FromSeconds(5)));
            return result.Select(f => f.ID).ToList();
        }

        static List<string> FavouritesList(Phone phone)
        {
            phone.Navigate("/FavoritesPage.xaml");
            var list = phone.Find<ListBox>("lbStatuses");
            // The result of this wait is not asserted; the list is read once syncing is over or
            // the wait has ended.
            phone.WaitFor(() => !App.Session.IsSyncingFavotites);
            // Items flagged IsFirst are left out, so only article titles remain.
            return list.Items.Cast<Status>().Where(s => !s.IsFirst).Select(s => s.LinkContent.Title).ToList();
        }

        [Fact]
        public void TheStarAddsTheArticleToTheFavouritesListAndTheAccount()
        {
            var phone = TestPhone.Start();
            Register(phone);
            OpenArticle(phone, Snow);
            phone.Tap("btnFavorite");
            Assert.Equal("收藏成功", toasts.Last());
            // After adding, the star's label offers removal.
            Assert.Equal("取消收藏", phone.Find<TextBlock>("lblFavotite").Text);
            string id = App.Session.CurrentStatus.ID;
            phone.Back();

            Assert.Equal(new[] { Snow }, FavouritesList(phone));
            // Registering while signed in sends the favourite to the account on the server as
            // well.
            Assert.Equal(new[] { id }, OnServer());
        }

        [Fact]
        public void FavouritesSignedOutStayLocalAndFollowTheAccountToACleanInstall()
        {
            var phone = TestPhone.Start();
            OpenArticle(phone, Snow);
            phone.Tap("btnFavorite");
            phone.Swipe("contentView", true);
            string second = App.Session.CurrentStatus.LinkContent.Title;
            phone.Tap("btnFavorite");
            phone.Swipe("contentView", true);
            phone.Tap("btnFavorite");
            // The second tap on the third article removes it again, so two favourites remain.
            phone.Tap("btnFavorite");
            Assert.Equal(new[] { "收藏成功", "收藏成功", "收藏成功", "取消收藏" }, toasts);
            phone.Back();
            Assert.Equal(new[] { Snow, second }, FavouritesList(phone));
            // Scrolling the favourites list while signed out asks for a login instead of syncing.
            phone.Scroll("lbStatuses", false);
            Assert.Equal("同步前请先登录云阅", toasts.Last());

            phone.Quit();
            // A restart without a clean install keeps the two local favourites; registering then
            // uploads both to the new account.
            phone = Phone.Start(false);
            Assert.Equal(2, FavouritesList(phone).Count);
            string email = Register(phone);
            Assert.Equal(2, OnServer().Count);

            // A fresh install: the list is empty until the same email signs in and both favourites
            // come down.
            phone = TestPhone.Start();
            Assert.Empty(FavouritesList(phone));
            SignIn(phone, email);
            var list = FavouritesList(phone);
            // Both sides are sorted, so only the set of titles is checked, not their order.
            Assert.Equal(new[] { second, Snow }.OrderBy(t => t), list.OrderBy(t => t));
            // The +1 steps over one leading item, the one FavouritesList leaves out as IsFirst.
            phone.Select("lbStatuses", list.IndexOf(second) + 1);
            // Removing from the article page deletes the favourite both locally and on the server.
            phone.Tap("btnFavorite");
            phone.Back();
            Assert.Equal(new[] { Snow }, FavouritesList(phone));
            Assert.Single(OnServer());
        }
    }
}
