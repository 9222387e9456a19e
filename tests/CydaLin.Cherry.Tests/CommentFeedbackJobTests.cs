/*
 * Checks comments, feedback threads, recommended apps and the upload of usage records against the
 * test server. The comment tests open a channel as its pinned tile does, choose an article by the
 * start of its text, and post by typing and pressing Enter. The feedback tests go through settings
 * and compare the threads the server returns with those a local task writes for offline use. Tests
 * that post use TestPhone.Unique texts, because the server refuses the same text twice. Dispose
 * switches the server back with UseProxy after a test that took it down.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Phone;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Models;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Xunit;

namespace CydaLin.Cherry.Tests
{
    using Phone = PhoneHost.Phone;

    /// <summary>Comments on an article, feedback, the recommended apps and the usage statistics.</summary>
    public class CommentFeedbackJobTests : IDisposable
    {
        /// <summary>
        /// Collects the toast texts shown during this test.
        /// </summary>
        readonly ToastLog toasts = new ToastLog();

        public void Dispose()
        {
            toasts.Dispose();
            // One test calls TestServer.Down, so the server is switched back here for the tests
            // that follow.
            TestServer.UseProxy();
        }

        /// <summary>Opens a channel as its pinned tile does, the article whose text starts so, then its comments.</summary>
        static ListBox OpenComments(Phone phone, string identity, string startOfText)
        {
            ListBox statuses = TestPhone.OpenChannel(phone, identity, "t");
            // The statuses load after the channel opens, so the test waits until more than one is
            // there.
            Assert.True(phone.WaitFor(() => statuses.Items.Count > 1));
            // FindIndex gives -1 when no article matches. An empty startOfText matches the first
            // status with content, since every string starts with "".
            phone.Select("LbStatuses", statuses.Items.Cast<Status>().ToList().FindIndex(s => s.Content != null && s.Content.StartsWith(startOfText)));
            phone.Tap("btnComment");
            Assert.IsType<CommentsPage>(phone.Page);
            return phone.Find<ListBox>("LbComments");
        }

        static List<Comment> Comments(ListBox list)
        {
            // Entries marked IsRefresh are left out, so counts and [0] refer only to real
            // comments.
            return list.Items.Cast<Comment>().Where(c => !c.IsRefresh).ToList();
        }

        static void Post(Phone phone, string text)
        {
            phone.Text("TxtContext", text);
            // Enter in the comment box is what sends the comment.
            phone.Key("TxtContext", Key.Enter);
        }

        [Fact]
        public void APostedCommentHeadsTheNextListAndTheBoxIsCleared()
        {
            var phone = TestPhone.StartThroughWizard();
            phone.Tap("borderHotSection");
            phone.Select("LbStatuses", 1);
            phone.Tap("btnComment");
            var list = phone.Find<ListBox>("LbComments");
            Assert.True(phone.WaitFor(() => list.Items.Count > 0));
            // The analytics API's log shows the comments view was recorded as an event.
            Assert.Contains("LogEvent DetailsOnViewComments", FlurryWP8SDK.Api.All);

            // the daily hot list takes comments from an account: the app asks for one first
            string text = TestPhone.Unique("早上八点就开始限流了");
            Post(phone, text);
            Assert.IsType<LoginPage>(phone.Page);
            string name = TestPhone.Unique("j5u");
            // Signing up with a unique name and address lets the poster's screen name be checked
            // later.
            TestPhone.SignUp(phone, name + "@mail.example", name, "secret1");
            Assert.True(phone.WaitFor(() => phone.Page is CommentsPage));

            // Enter is pressed without typing again, so the box kept the text through the trip to
            // the login page.
            phone.Key("TxtContext", Key.Enter);
            Assert.True(phone.WaitFor(() => Comments(list).FirstOrDefault()?.Content == text));
            Assert.Equal(name, Comments(list)[0].Beings.ScreenName);
            // A successful post empties the box.
            Assert.Equal("", phone.Find<TextBox>("TxtContext").Text);
            Assert.Contains("评论成功", toasts);
        }

        [Fact]
        public void CommentsComeTenAPage_AnEmptyOneIsNotSent_AndTheSameTextTwiceGetsTheServersAnswer()
        {
            var phone = TestPhone.Start();
            // a channel of type 0 takes comments under its own id, without an account
            ListBox list = OpenComments(phone, "0_100", "楼下新开的面馆");
            Assert.True(phone.WaitFor(() => list.Items.Count > 0));
            // The first page holds exactly ten comments.
            Assert.Equal(10, Comments(list).Count);
            // Scrolling to the end loads the next page.
            phone.Scroll("LbComments", true);
            Assert.True(phone.WaitFor(() => Comments(list).Count > 10));
            // No comment ID appears twice across the loaded pages.
            Assert.Equal(Comments(list).Count, Comments(list).Select(c => c.ID).Distinct().Count());
            phone.Scroll("LbComments", true);
            // A further scroll past the last page gives the end toast instead of more comments.
            Assert.True(phone.WaitFor(() => toasts.Contains("没有更多评论")));

            Post(phone, "");
            // The empty post adds only its own toast, and no request adds another.
            Assert.Equal(new[] { "没有更多评论", "说点什么吧" }, toasts);

            string text = TestPhone.Unique("干拌面也好吃");
            Post(phone, text);
            Assert.True(phone.WaitFor(() => Comments(list).FirstOrDefault()?.Content == text));
            Post(phone, text);
            // The server's refusal of a repeated text comes back as a toast.
            Assert.True(phone.WaitFor(() => toasts.Contains("评论失败，已经发表过相同内容")));
            // After a refused post the text stays in the box.
            Assert.Equal(text, phone.Find<TextBox>("TxtContext").Text);
            // The refused repeat is not added to the list.
            Assert.Single(Comments(list), c => c.Content == text);
        }

        [Fact]
        public void AChannelWithoutCommentsOrWithoutItsBoundAccountSaysSo()
        {
            var phone = TestPhone.Start();
            ListBox list = OpenComments(phone, "71_1138207", "");
            Post(phone, "好看");
            Assert.Equal(new[] { "此频道暂时不支持评论", "此频道暂时不支持评论" }, toasts);
            // No comments are loaded or added for such a channel.
            Assert.Empty(list.Items);

            // Cleared so the next check sees only the toasts of the second channel.
            toasts.Clear();
            phone.Back();
            phone.Back();
            // Three backs return from the comments page past the article and the channel.
            phone.Back();
            list = OpenComments(phone, "4_8001", "");
            Post(phone, "转发");
            Assert.Equal(new[] { "请先绑定新浪微博帐号", "请先绑定新浪微博帐号" }, toasts);
            Assert.Empty(list.Items);
        }

        static ListBox OpenFeedback(Phone phone)
        {
            phone.Tap("btnSettings");
            phone.Tap("btnFeedBack");
            Assert.IsType<FeedbackPage>(phone.Page);
            return phone.Find<ListBox>("lbFeedBackItems");
        }

        static List<FeedbackItem> Threads(ListBox list)
        {
            // The entry marked IsFirst is not a thread, so list index 1 holds Threads(list)[0].
            return list.Items.Cast<FeedbackItem>().Where(f => !f.IsFirst).ToList();
        }

        [Fact]
        public void SentFeedbackHeadsTheListAndComesBackFromTheServer_AndAThreadShowsItsReplies()
        {
            var phone = TestPhone.Start();
            TestPhone.LogInAsReader(phone);
            ListBox list = OpenFeedback(phone);
            // The app bar button is tapped by its text.
            phone.Tap("新反馈");
            string text = TestPhone.Unique("希望能调整正文行距");
            phone.Text("txtContent", text);
            phone.Tap("提交");
            Assert.True(phone.WaitFor(() => phone.Page is FeedbackPage));
            Assert.Contains("发送成功", toasts);
            // The new thread heads the list before the server has answered.
            Assert.Equal(text, Threads(list)[0].Content);

            // Scrolling up refreshes the list from the server, which fills in the thread's ID.
            phone.Scroll("lbFeedBackItems", false);
            Assert.True(phone.WaitFor(() => !string.IsNullOrEmpty(Threads(list)[0].ID)));
            Assert.Equal(text, Threads(list)[0].Content);
            // The thread shown locally and the copy from the server do not both appear.
            Assert.Single(Threads(list), f => f.Content == text);

            phone.Select("lbFeedBackItems", 1);
            Assert.IsType<FeedBackDetailsPage>(phone.Page);
            Assert.Contains(text, Phone.Texts(phone.Find<System.Windows.DependencyObject>("gridFeedBackDetails")));
            // A thread just sent has no replies yet.
            Assert.Empty(phone.Find<ItemsControl>("lbReplies").Items);

            phone.Back();
            // Exactly one thread in the server's data has replies.
            FeedbackItem answered = Threads(list).Single(f => f.Reply != null && f.Reply.Count > 0);
            phone.Select("lbFeedBackItems", list.Items.IndexOf(answered));
            // Each reply shows its author, its text and its time.
            Assert.Equal(new[] { "果果", "在首页底部的“离线下载”里可以看到已下载的频道。", answered.Reply[0].ShowTime },
                Phone.Texts(phone.Find<ItemsControl>("lbReplies")));
            phone.Deactivate();
            phone.Activate();
            // After coming back, the thread's text is shown once and not duplicated.
            Assert.Single(Phone.Texts(phone.Find<System.Windows.DependencyObject>("gridFeedBackDetails")), t => t == answered.Content);
        }

        /// <summary>Whether the local task has written the feedback list with this text.</summary>
        static bool Kept(string text)
        {
            // Polled through WaitFor, so an IOException while the file is busy counts as not yet
            // written and the next poll tries again.
            try
            {
                return IsolatedStorageFileUtils.FileExists(Constants.Path_FeedBack) && IsolatedStorageFileUtils.ReadFile(Constants.Path_FeedBack).Contains(text);
            }
            catch (IOException)
            {
                return false;
            }
        }

        [Fact]
        public void EmptyFeedbackIsNotSent_TheDraftOutlivesDeactivation_AndTheListIsKeptForOfflineUse()
        {
            var phone = TestPhone.Start();
            ListBox list = OpenFeedback(phone);
            phone.Tap("新反馈");
            phone.Tap("提交");
            // Only the empty-feedback toast is shown, and the page stays open.
            Assert.Equal(new[] { "反馈不能为空" }, toasts);
            Assert.IsType<CreateFeedbackPage>(phone.Page);

            string text = TestPhone.Unique("夜间模式能否定时开启");
            phone.Text("txtContent", text);
            phone.Deactivate();
            // Deactivating saves the draft in the application state under FeedBackContent.
            Assert.Equal(text, PhoneApplicationService.Current.State["FeedBackContent"]);
            phone.Activate();
            // Activating puts the draft back into the box.
            Assert.Equal(text, phone.Find<TextBox>("txtContent").Text);
            phone.Tap("提交");
            Assert.True(phone.WaitFor(() => phone.Page is FeedbackPage));
            phone.Scroll("lbFeedBackItems", false);
            Assert.True(phone.WaitFor(() => !string.IsNullOrEmpty(Threads(list)[0].ID)));
            // The IDs the server returned, in list order, to compare with the offline list later.
            List<string> fromServer = Threads(list).Select(f => f.ID).ToList();
            // The local task writes the list after the refresh, so the test waits for the file to
            // hold the text.
            Assert.True(phone.WaitFor(() => Kept(text)));
            phone.Quit();

            // without the server, the next start shows the threads the local task kept
            TestServer.Down();
            phone = Phone.Start(false);
            list = OpenFeedback(phone);
            Assert.True(phone.WaitFor(() => list.Items.Count > 0));
            // Offline, the same threads come back in the same order.
            Assert.Equal(fromServer, Threads(list).Select(f => f.ID));
        }

        [Fact]
        public void ARecommendedAppOpensTheBrowserForAWebAddressAndTheStoreOtherwise()
        {
            var phone = TestPhone.Start();
            phone.Navigate("/AppRecommendPage.xaml?DeepLink=true");
            var list = phone.Find<ListBox>("lbApps");
            Assert.True(phone.WaitFor(() => list.Items.Count > 0));
            List<AppRecommend> apps = list.Items.Cast<AppRecommend>().ToList();
            // FindIndex gives -1 if no app has an address of that kind.
            int web = apps.FindIndex(a => a.DownLoadUrl.StartsWith("http://"));
            int store = apps.FindIndex(a => !a.DownLoadUrl.StartsWith("http://"));

            // Cleared so the log holds only the two launches below.
            TaskLog.Clear();
            // The @100,20 part taps a point inside the item.
            phone.Tap("lbApps[" + web + "]@100,20");
            phone.Tap("lbApps[" + store + "]@100,20");
            Assert.Equal(new[] { "WebBrowserTask: Uri=" + apps[web].DownLoadUrl, "MarketplaceDetailTask: ContentIdentifier=" + apps[store].DownLoadUrl }, TaskLog.All);
        }

        [Fact]
        public void ChannelAndArticleVisitsAreUploadedOnceFiveAreRecorded()
        {
            var phone = TestPhone.StartThroughWizard();
            // The number of records the server held before these visits.
            int before = TestServer.Behaviors.Length;
            var opened = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                phone.Tap("borderHotSection");
                var statuses = phone.Find<ListBox>("LbStatuses").Items.Cast<Status>().ToList();
                // The first item, type 32 statuses and articles already opened are skipped, so
                // each round opens a new article.
                phone.Select("LbStatuses", statuses.FindIndex(st => !st.IsFirst && st.SectionType != "32" && !opened.Contains(st.ID)));
                // The ID of the article actually opened, taken from the session.
                opened.Add(App.Session.CurrentStatus.ID);
                phone.Back();
                // Two backs leave the article and then the channel.
                phone.Back();
                // After one or two rounds the app holds two or four records, below five, so
                // nothing is sent yet.
                if (i < 2)
                    Assert.Equal(before, TestServer.Behaviors.Length);
            }
            // the fifth record (the third channel visit) sends the five; the third article stays buffered
            Assert.True(phone.WaitFor(() => TestServer.Behaviors.Length > before));
            string[] sent = TestServer.Behaviors.Skip(before).ToArray();
            Assert.Equal(5, sent.Length);
            // The records alternate channel, article, channel, article, channel, so positions 0, 2
            // and 4 are channel visits of type 1.
            Assert.All(new[] { 0, 2, 4 }, k => Assert.Contains("\"sectionid\":\"100\",\"type\":\"1\"", sent[k]));
            Assert.Contains("\"articleId\":\"" + opened[0] + "\",\"sectiontype\":\"33\",\"sectionid\":\"100\",\"type\":\"0\"", sent[1]);
            Assert.Contains("\"articleId\":\"" + opened[1] + "\",\"sectiontype\":\"33\",\"sectionid\":\"100\",\"type\":\"0\"", sent[3]);
        }
    }
}
