/*
 * Drives the app through a simulated phone, tapping, typing and selecting as a finger would, to
 * check accounts and sharing end to end: registering, signing out and back in, refused
 * registrations and logins, Sina Weibo sign-in, binds kept across restarts, and sharing an article
 * or a picture to several targets. Results are read from App.Settings, on-screen texts, captured
 * toasts and message boxes, TaskLog records and what TestServer returns. OpenArticle opens the
 * news page whose bottom bar Share uses. ChooseMore picks extra targets from the full list behind
 * the 更多 entry, and Bind sets up a service from the settings page first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Phone;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Settings;
using Microsoft.Phone.Tasks;
using Xunit;

namespace CydaLin.Cherry.Tests
{
    using Phone = PhoneHost.Phone;

    /// <summary>
    /// Accounts (register, log in, sign out, sign in with and bind outside services) and sharing an
    /// article or a picture, through the pages as a finger taps them.
    /// </summary>
    public class AccountShareJobTests : IDisposable
    {
        /// <summary>
        /// Captures, in order, the toasts the app shows during the test, so assertions can count
        /// them, index them (toasts[2]) and read the last one.
        /// </summary>
        readonly ToastLog toasts = new ToastLog();

        public AccountShareJobTests()
        {
            // TaskLog is static and shared by all tests, and xUnit builds a new instance for each
            // test, so clearing it here keeps the Email check from matching a record left by an
            // earlier test.
            TaskLog.Clear();
        }

        public void Dispose()
        {
            // xUnit calls Dispose after each test, which releases the toast capture.
            toasts.Dispose();
        }

        /// <summary>The first news of a featured channel, from the channel centre.</summary>
        static void OpenArticle(Phone phone)
        {
            phone.Tap("btnSectionManagement");
            phone.Tap("lbSectionRecommend[2]@5,5");
            // Row 1 of the channel's status list opens a news item; the assertion stops any caller
            // from going on from the wrong page.
            phone.Select("LbStatuses", 1);
            Assert.IsType<ContentPage>(phone.Page);
        }

        /// <summary>Opens the bottom bar and its share panel, and taps the target titled so.</summary>
        static void Share(Phone phone, string title)
        {
            var bar = phone.Find<BottomBar>("bottomBar");
            // The bar may start collapsed, so tapping it first makes btnShare reachable; both
            // checks let the helper be called again while the panel is already open, as several
            // tests do twice in a row.
            if (bar.State == BottomBarState.HidedBottomBar)
                phone.Tap("bottomBar");
            if (!bar.IsShowTipPanel)
                phone.Tap("btnShare");
            // The row is looked up by title in the share view model rather than fixed, so it
            // follows whatever targets are currently listed; First throws if no target has that
            // title.
            var items = ViewModelLocator.Instance.ShareVM.Items;
            phone.Select("lbShares", items.IndexOf(items.First(i => i.BindTitle == title)));
        }

        static void ChooseMore(Phone phone, params string[] titles)
        {
            // Opens the full list through the 更多 entry, taps each named target there by its index
            // in AllItems, then goes back, so the tests can then Share to those targets.
            Share(phone, "更多");
            var all = ViewModelLocator.Instance.ShareVM.AllItems;
            foreach (string title in titles)
                phone.Tap("lbAllShares[" + all.IndexOf(all.First(i => i.BindTitle == title)) + "]@5,5");
            phone.Back();
        }

        [Fact]
        public void Register_SignOutAfterTheConfirm_AndLogIn_BringTheAccountAndItsChannelsBack()
        {
            // Starting through the wizard gives the account its starting channels; their count is
            // kept to check that the same number comes back after logging in again.
            var phone = TestPhone.StartThroughWizard();
            int channels = UserSectionHelper.Instance.UserSections.Count;
            // Unique keeps the nickname and e-mail new on each run, since the server refuses an
            // e-mail that is already registered (see the next test).
            string nick = TestPhone.Unique("j7r"), email = nick + "@example.com";

            phone.Tap("btnAccount");
            TestPhone.SignUp(phone, email, nick, "secret123");
            Assert.True(phone.WaitFor(() => phone.Page is MainPage));
            Assert.Equal(nick, phone.Find<TextBlock>("lblUserName").Text);
            string id = App.Settings.Account.ID;

            // MessageLog is disposed right after the tap, so Captions holds only the message boxes
            // that the account button raised: the single sign-out caption 退出登录.
            var messages = new MessageLog();
            phone.Tap("btnAccount");
            messages.Dispose();
            Assert.Equal(new[] { "退出登录" }, messages.Captions);
            Assert.False(App.Settings.IsLoggedOn);
            // After sign-out the user's channels are empty, the welcome text is shown again, and
            // the persisted IsEnterUserWizard flag reads true.
            Assert.Empty(UserSectionHelper.Instance.UserSections);
            Assert.NotNull(phone.Find("lblWelcome"));
            Assert.True(PersistData.GetValueOrDefault("IsEnterUserWizard", false));

            phone.Tap("btnAccount");
            TestPhone.LogIn(phone, email, "secret123");
            // The wait covers both the return to MainPage and the channels coming back in the same
            // number as before sign-out; the account id must match the one saved before.
            Assert.True(phone.WaitFor(() => phone.Page is MainPage && UserSectionHelper.Instance.UserSections.Count == channels));
            Assert.Equal(id, App.Settings.Account.ID);
            Assert.Equal(nick, phone.Find<TextBlock>("lblUserName").Text);
        }

        [Fact]
        public void Register_AndLogIn_RefuseABadEmailATakenOneAndAWrongPassword()
        {
            var phone = TestPhone.Start();
            phone.Tap("btnAccount");
            // Pivot item 1 holds the registration form; item 0, selected below, holds the login
            // form.
            phone.Select("PivotMain", 1);
            phone.Text("phoneTxtRegUserName", TestPhone.Unique("j7e"));
            phone.Text("txtRegPwd", "secret123");
            phone.Text("phoneTxtRegEmail", "reader-at-cherry.example");
            phone.Tap("确定");
            phone.Text("phoneTxtRegEmail", "reader@cherry.example");
            phone.Tap("确定");
            Assert.True(phone.WaitFor(() => toasts.Count == 2));
            Assert.Equal(new[] { "邮箱格式不正确", "该邮箱已被注册" }, toasts);

            phone.Select("PivotMain", 0);
            // A wrong password for that existing e-mail adds a third toast, 用户名或密码错误 (wrong user
            // name or password), and the app stays logged off on LoginPage.
            TestPhone.LogIn(phone, "reader@cherry.example", "not-cherry");
            Assert.True(phone.WaitFor(() => toasts.Count == 3));
            Assert.Equal("用户名或密码错误", toasts[2]);
            Assert.False(App.Settings.IsLoggedOn);
            Assert.IsType<LoginPage>(phone.Page);
        }

        [Fact]
        public void SinaSignIn_LogsInAsTheWeiboAccount_WithItsChannel_AndLeavesSinaBound()
        {
            var phone = TestPhone.StartThroughWizard();
            phone.Tap("btnAccount");
            phone.Tap("btnSinaLogin");
            // Sina sign-in both logs in and binds Sina Weibo, so the wait needs both the return to
            // MainPage and the bind.
            Assert.True(phone.WaitFor(() => phone.Page is MainPage && App.Settings.IsThirdPartyBind(ThirdPartyBindType.SinaWeibo)));
            Assert.True(App.Settings.IsLoggedOn);
            Assert.Equal(App.Settings.Account.ScreenName, phone.Find<TextBlock>("lblUserName").Text);
            // The Weibo account brings its own channel: the user sections must hold one whose id
            // is the account's SnsSectionID and whose section type is "4", the same type the
            // social share test queries.
            Assert.Contains(UserSectionHelper.Instance.UserSections, s => s.SectionID == App.Settings.Account.SnsSectionID && s.SectionType == "4");

            OpenArticle(phone);
            // With Sina already bound, the first Share lands straight on SocialSharePage, unlike
            // the social share test, where a first Share returns to ContentPage.
            Share(phone, "新浪微博");
            Assert.IsType<SocialSharePage>(phone.Page);
        }

        [Fact]
        public void WebAndPasswordBinds_AreKeptAfterARestart_AndUnboundFromTheAccountList()
        {
            var phone = TestPhone.Start();
            phone.Tap("btnSettings");
            var items = ViewModelLocator.Instance.SettingsVM.AllBindItems;
            // Maps a bind type to its row in the settings account list, so the test does not
            // depend on the list's order.
            Func<ThirdPartyBindType, int> row = type => items.IndexOf(items.First(i => i.AccountType == type));

            // YouDaoNote and GoogleReader bind without a form and come back to SettingsPage;
            // Instapaper asks for a user name and a password.
            phone.Select("lbAccountsManage", row(ThirdPartyBindType.YouDaoNote));
            Assert.True(phone.WaitFor(() => phone.Page is SettingsPage));
            phone.Select("lbAccountsManage", row(ThirdPartyBindType.GoogleReader));
            Assert.True(phone.WaitFor(() => phone.Page is SettingsPage));
            phone.Select("lbAccountsManage", row(ThirdPartyBindType.Instapaper));
            phone.Text("phoneTxtUserNameOrEmail", "j7@example.com");
            phone.Tap("提交");
            // Submitting with only the user name gives 用户名或密码不为空; once the password is added the
            // bind succeeds and returns to settings.
            Assert.Equal("用户名或密码不为空", toasts.Last());
            phone.Text("txtLoginPwd", "pw");
            phone.Tap("提交");
            Assert.True(phone.WaitFor(() => phone.Page is SettingsPage));

            // Restarts the app: the stored tokens (starting with tok) and the Instapaper user name
            // must survive, and all three bound rows show 长按,取消绑定.
            phone.Quit();
            phone = Phone.Start(false);
            phone.Tap("btnSettings");
            var social = App.Settings.Social;
            Assert.StartsWith("tok", social.YouDaoNote.AccessToken);
            Assert.StartsWith("tok", social.GoogleReader.AccessToken);
            Assert.Equal("j7@example.com", social.Instapaper.UserName);
            Assert.Equal(3, Phone.Texts(phone.Find<ListBox>("lbAccountsManage")).Count(t => t == "长按,取消绑定"));

            // Tapping 取消绑定 unbinds GoogleReader; after a second restart it is unbound while
            // YouDaoNote is still bound.
            phone.Tap("取消绑定");
            phone.Quit();
            Phone.Start(false);
            Assert.False(App.Settings.IsThirdPartyBind(ThirdPartyBindType.GoogleReader));
            Assert.True(App.Settings.IsThirdPartyBind(ThirdPartyBindType.YouDaoNote));
        }

        [Fact]
        public void ShareArticle_ToEvernote_BindsFirst_ThenTheNoteIsOnTheServer()
        {
            var phone = TestPhone.Start();
            OpenArticle(phone);
            // Evernote is first picked from the full list. The first Share opens OpenAccountLogin
            // to bind and comes back to ContentPage without further taps; only the second Share
            // posts the note.
            ChooseMore(phone, "Evernote International");

            Share(phone, "Evernote International");
            Assert.IsType<OpenAccountLogin>(phone.Page);
            Assert.True(phone.WaitFor(() => phone.Page is ContentPage));
            Share(phone, "Evernote International");
            Assert.True(phone.WaitFor(() => toasts.Contains("分享成功")));

            // The test server lists the notes stored under the bound access token, and the
            // article's original URL must be among them.
            string notes = TestServer.Get("http://www.evernote.com/oauth/evernote/list?access_token=" + App.Settings.Social.Evernote.AccessToken);
            Assert.Contains(App.Session.CurrentStatus.LinkContent.OriginalUrl, notes);
            // Evernote's IsShare flag must still be true after a restart.
            phone.Quit();
            Phone.Start(false);
            Assert.True(App.Settings.Social.Evernote.IsShare);
        }

        [Fact]
        public void SocialShare_CountsTheText_AndPostsItWithoutTheRemovedPicture()
        {
            var phone = TestPhone.Start();
            OpenArticle(phone);
            // The first Share to Sina binds and comes back to ContentPage; the second opens
            // SocialSharePage.
            Share(phone, "新浪微博");
            Assert.True(phone.WaitFor(() => phone.Page is ContentPage));
            Share(phone, "新浪微博");
            Assert.IsType<SocialSharePage>(phone.Page);
            string text = TestPhone.Unique("j7 分享 ");
            phone.Text("txtContent", text);
            // spCountTips shows the typed length over the 140 limit; for example, a 12-character
            // text gives "12" and "/140".
            Assert.Equal(new[] { text.Length.ToString(), "/140" }, Phone.Texts(phone.Find<StackPanel>("spCountTips")));
            Assert.NotNull(phone.Find("imgShare"));
            // borderDelete removes the attached picture, after which Find throws ArgumentException
            // for imgShare.
            phone.Tap("borderDelete");
            Assert.Throws<ArgumentException>(() => phone.Find("imgShare"));
            phone.Tap("分享");
            Assert.True(phone.WaitFor(() => phone.Page is ContentPage));

            // Reads the last 10 statuses of the Weibo section (type 4) from the test server. The
            // posted text must be there, and from the text onward no "image" key may appear, which
            // shows the removed picture was not sent.
            string posted = TestServer.Get(Constants.Api_Base_Url + "/i/status/get.json?sectionid=" + App.Settings.Social.SinaWeibo.SectionID + "&sectiontype=4&count=10");
            Assert.Contains(text, posted);
            Assert.DoesNotContain("\"image\"", posted.Substring(posted.IndexOf(text)));
        }

        /// <summary>Binds from the settings' account list (a password bind with j7 / pw), back on the home page.</summary>
        static void Bind(Phone phone, ThirdPartyBindType type)
        {
            phone.Tap("btnSettings");
            var items = ViewModelLocator.Instance.SettingsVM.AllBindItems;
            phone.Select("lbAccountsManage", items.IndexOf(items.First(i => i.AccountType == type)));
            // Only a page with an application bar gets the j7 / pw login and 提交; either way the
            // helper waits for SettingsPage, then goes back.
            if (phone.Page.ApplicationBar != null)
                TestPhone.LogIn(phone, "j7", "pw", "提交");
            Assert.True(phone.WaitFor(() => phone.Page is SettingsPage));
            phone.Back();
        }

        [Fact]
        public void NoteTargets_PostThroughTheirTasks()
        {
            var phone = TestPhone.Start();
            Bind(phone, ThirdPartyBindType.YouDaoNote);
            Bind(phone, ThirdPartyBindType.DouBanBroadcast);
            OpenArticle(phone);
            ChooseMore(phone, "有道云笔记", "豆瓣广播");
            string url = App.Session.CurrentStatus.LinkContent.OriginalUrl;

            // Both targets are chosen before one tap on 分享; the wait expects two 分享成功 toasts, one
            // per target, and each service's list on the test server must hold the article URL.
            Share(phone, "有道云笔记");
            Share(phone, "豆瓣广播");
            phone.Tap("分享");
            Assert.True(phone.WaitFor(() => toasts.Count(t => t == "分享成功") == 2));
            Assert.Contains(url, TestServer.Get("http://note.youdao.com/oauth/youdao/list?access_token=" + App.Settings.Social.YouDaoNote.AccessToken));
            Assert.Contains(url, TestServer.Get("http://www.douban.com/oauth/douban/list?access_token=" + App.Settings.Social.DouBanBroadcast.AccessToken));
        }

        [Fact]
        public void BookmarkAndEmailTargets_PocketThroughItsProvider_EmailAsksForTheAddressFirst()
        {
            var phone = TestPhone.Start();
            Bind(phone, ThirdPartyBindType.Pocket);
            OpenArticle(phone);
            ChooseMore(phone, "Pocket", "Email");
            string url = App.Session.CurrentStatus.LinkContent.OriginalUrl;

            // Pocket is already bound, so one Share posts at once, and the test server lists the
            // URL under the j7 / pw account.
            Share(phone, "Pocket");
            Assert.True(phone.WaitFor(() => toasts.Contains("分享成功")));
            Assert.Contains(url, TestServer.Get("http://readitlaterlist.com/oauth/pocket/list?username=j7&password=pw"));

            // With no address saved, Share opens EmailShareSettingPage. j7@ is refused with the
            // bad-format toast, and the full address is saved. After going back, a second Share
            // composes the mail, seen in TaskLog with the address and the article URL.
            Share(phone, "Email");
            Assert.IsType<EmailShareSettingPage>(phone.Page);
            phone.Text("txtDefaultEmail", "j7@");
            phone.Tap("保存");
            Assert.Equal("邮箱格式不正确", toasts.Last());
            phone.Text("txtDefaultEmail", "j7@example.com");
            phone.Tap("保存");
            phone.Back();
            Share(phone, "Email");
            Assert.Contains(TaskLog.All, t => t.StartsWith("EmailComposeTask: To=j7@example.com") && t.Contains(url));
        }

        [Fact]
        public void ExpiredTokens_ClearTheBindingAndSaySo_ButHuaBanRenewsOnce()
        {
            var phone = TestPhone.Start();
            // Binds HuaBan by navigating straight to the account login page with
            // AuthorizeType=HuaBan and logging in as j7huaban / pw.
            phone.Navigate("/OpenAccountLogin.xaml?AuthorizeType=HuaBan");
            TestPhone.LogIn(phone, "j7huaban", "pw", "提交");
            Assert.True(phone.WaitFor(() => phone.Page is MainPage));
            var huaban = App.Settings.Social.HuaBan;
            string refresh = huaban.RefreshToken;
            // the service no longer knows these tokens
            App.Settings.InitializeSocial(ThirdPartyBindType.HuaBan, "tok-expired", refresh, huaban.TokenType);
            // HuaBan keeps its real refresh token beside the dead access token. YouDaoNote gets
            // only the dead token and is marked IsShare directly, without ChooseMore.
            App.Settings.InitializeSocial(ThirdPartyBindType.YouDaoNote, "tok-expired");
            App.Settings.Social.YouDaoNote.IsShare = true;

            OpenArticle(phone);
            Share(phone, "有道云笔记");
            // A refused token with no refresh token ends in 分享失败，请重新绑定帐号 and clears the bind.
            Assert.True(phone.WaitFor(() => toasts.Contains("分享失败，请重新绑定帐号")));
            Assert.False(App.Settings.IsThirdPartyBind(ThirdPartyBindType.YouDaoNote));

            // Opens a picture of the article in ViewPicturePage. Sharing it to 花瓣网 succeeds after
            // a renewal, seen in a refresh token that differs from the saved one, and the HuaBan
            // list on the test server holds an "image" entry.
            phone.Tap("ListBox[1]@5,5");
            Assert.IsType<ViewPicturePage>(phone.Page);
            Share(phone, "花瓣网");
            phone.Tap("分享");
            Assert.True(phone.WaitFor(() => toasts.Contains("分享成功")));
            Assert.NotEqual(refresh, App.Settings.Social.HuaBan.RefreshToken);
            Assert.Contains("\"image\"", TestServer.Get("http://huaban.com/oauth/huaban/list?access_token=" + App.Settings.Social.HuaBan.AccessToken));
        }
    }
}
