/*
 * Drives the app through a test phone host to check the start, the first-run wizard, the home
 * page's channel tiles, the bottom bar, the tile menu and the suspend, resume and quit cycle. Each
 * test starts a phone with TestPhone or Phone.Start, acts on controls by name with Tap, Swipe,
 * Back and similar calls, and then checks the page shown, the tile titles and the values kept in
 * PersistData. Tiles reads the titles on the home page shown, and PageShown formats the page
 * indicator's position. xUnit builds one instance per test, so each test gets its own toast log
 * and disposes it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Phone;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Models;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Xunit;

namespace CydaLin.Cherry.Tests
{
    using Phone = PhoneHost.Phone;

    /// <summary>The start, the first-run wizard, the home page and the app's lifetime.</summary>
    public class AppJobTests : IDisposable
    {
        /// <summary>
        /// Collects the toast texts shown during this test, so asserts can check which messages
        /// appeared.
        /// </summary>
        readonly ToastLog toasts = new ToastLog();

        /// <summary>
        /// xUnit calls this after each test because the class implements IDisposable.
        /// </summary>
        public void Dispose()
        {
            toasts.Dispose();
        }

        /// <summary>The titles of the channel tiles on the home page shown.</summary>
        static List<string> Tiles(Phone phone)
        {
            // Item 1 of the scroll content is taken as the tile page on screen; it is cast so Walk
            // can visit its descendants.
            var shown = (DependencyObject)phone.Find<ScrollContent>("ScrollContent").Items[1];
            // A null Name becomes "" so StartsWith cannot throw. Only lblTitle_ elements count,
            // and their texts are flattened in walk order.
            return Phone.Walk(shown).Where(e => (e.Name ?? "").StartsWith("lblTitle_")).SelectMany(Phone.Texts).ToList();
        }

        [Fact]
        public void App_CreatedAndLaunched_OpensTheManifestsFirstPage()
        {
            // A start with no wizard answers, used here to check only the launch itself.
            var phone = TestPhone.Start();

            Assert.IsType<MainPage>(phone.Page);
            Assert.Equal("/MainPage.xaml", phone.App.RootFrame.CurrentSource.OriginalString);
            Assert.Same(phone.App.RootFrame, Application.Current.RootVisual);
            // Both flags default to false here, so a key that was never written fails the assert.
            Assert.True(PersistData.GetValueOrDefault("cherry_has_used_3_1_0", false));
            Assert.True(PersistData.GetValueOrDefault("IsEnterUserWizard", false));
        }

        [Fact]
        public void FirstRun_PickedInterestsBecomeTheHomeChannels_AfterTheDailyHotTile()
        {
            // 南都周刊 (preselected) dropped, 知乎每日精选 picked
            var phone = TestPhone.StartThroughWizard(0, 12);

            // The hot tile's title arrives after the page is shown, so the test waits for text
            // before reading the tiles.
            phone.WaitFor(() => phone.Find<TextBlock>("lblHotTitleWhite").Text.Length > 0);
            // The picked channel comes last, after the channels kept from the wizard's
            // preselection.
            Assert.Equal(new[] { "虎嗅网", "FT中文网", "中国新闻网", "南都娱乐周刊", "知乎每日精选" }, Tiles(phone));
            Assert.StartsWith("今天早高峰地铁二号线临时限流", phone.Find<TextBlock>("lblHotTitleWhite").Text);
            Assert.Equal("今日热点", UserSectionHelper.Instance.UserSections[0].Title);
            // The default is true, so this passes only if finishing the wizard wrote false.
            Assert.False(PersistData.GetValueOrDefault("IsEnterUserWizard", true));
        }

        [Fact]
        public void Wizard_LogIn_OpensTheLoginViewWithItsQuery_BackReturnsToTheWizard_AndTheAccountsChannelsBecomeTiles()
        {
            var phone = TestPhone.Start();
            // Kept so Back can be shown to return to this same page instance rather than a new
            // one.
            PhoneApplicationPage main = phone.Page;

            phone.Tap("btnLogin");
            var login = Assert.IsType<LoginPage>(phone.Page);
            Assert.Equal("1", login.NavigationContext.QueryString["IsOnlyLogin"]);
            Assert.True(phone.Find<Pivot>("PivotMain").IsLocked);
            var hint = phone.Find<TextBlock>("lblLoginPwdHint");
            Assert.Equal("密码", hint.Text);
            phone.Text("txtLoginPwd", "secret");
            // Typing any text hides the password hint.
            Assert.Equal(Visibility.Collapsed, hint.Visibility);

            // Back returns true when it actually navigated.
            Assert.True(phone.Back());
            Assert.Same(main, phone.Page);
            Assert.Equal("挑选感兴趣的内容", phone.Find<Button>("btnInterested").Content);

            // the account's news channels are tiles; only picture and external channels are not
            TestPhone.LogInAsReader(phone);
            Assert.Equal(new[] { "国内新闻", "体育快报", "科技", "每日美图" }, Tiles(phone));
        }

        [Fact]
        public void Home_PagesEightTilesWithTheHotTileCountingTwo_AndListsThemFromAToZ()
        {
            // Six picks on top of the preselected channels make more tiles than one page holds.
            var phone = TestPhone.StartThroughWizard(6, 7, 8, 9, 10, 13);

            // Eight slots per page, with the hot tile taking two, leave 8 − 2 = 6 channel tiles on
            // page 1.
            Assert.Equal(6, Tiles(phone).Count);
            // CurrentPageIndex is zero-based, so index 0 of 2 pages reads "page 1/2".
            Assert.Equal("page 1/2", PageShown(phone));
            phone.Swipe("ScrollContent", true);
            Assert.Equal(new[] { "嘉人", "南方周末", "网易有态度", "中国周刊", "钛媒体" }, Tiles(phone));
            Assert.Equal("page 2/2", PageShown(phone));

            // Switches the home page to the grouped list, and the label then offers the tile mode
            // back.
            phone.Tap("btnDarkMode");
            var list = phone.Find<LongListSelector>("LongListSelector");
            // Single-letter group headers come before their channels, and the daily hot channel is
            // listed too.
            Assert.Equal(new[] { "F", "FT中文网", "H", "虎嗅网", "J", "今日热点", "嘉人", "M", "美文日赏", "N", "南都周刊", "南都娱乐周刊", "南方周末",
                "T", "钛媒体", "W", "网易有态度", "Z", "中国新闻网", "中国周刊" }, Phone.Texts(list));
            Assert.Equal("磁贴模式", phone.Find<TextBlock>("lblDarkMode").Text);
        }

        static string PageShown(Phone phone)
        {
            var indicator = phone.Find<PageIndicator>("PageIndicator");
            return "page " + (indicator.CurrentPageIndex + 1) + "/" + indicator.PageCount;
        }

        [Fact]
        public void BottomBar_OpensFavouritesOfflineDownloadAndSettings_AndIsClosedOnReturn()
        {
            var phone = TestPhone.StartThroughWizard();
            var bar = phone.Find<BottomBar>("bottomBar");

            // Each pair is a bar button's name and the page type it should open.
            foreach (var open in new[] { Tuple.Create("btnFavorite", typeof(FavoritesPage)), Tuple.Create("btnOfflineDownLoad", typeof(DownloadPage)),
                Tuple.Create("btnSettings", typeof(SettingsPage)) })
            {
                // The bar is opened again on each round, because coming back leaves it hidden.
                phone.Tap("bottomBar");
                Assert.Equal(BottomBarState.ShowedBottomBar, bar.State);
                phone.Tap(open.Item1);
                Assert.IsType(open.Item2, phone.Page);
                Assert.True(phone.Back());
                Assert.Equal(BottomBarState.HidedBottomBar, bar.State);
            }
        }

        [Fact]
        public void TileMenu_MovesFirstUnsubscribesAndPinsOnce_AndTheOrderOutlivesARestart()
        {
            var phone = TestPhone.StartThroughWizard();

            // The number after # is the tile's zero-based position in the current order: #2 puts
            // FT中文网 first, then #1 drops the preselected channel that had moved to second place.
            phone.Tap("move to first#2");
            phone.Tap("unsubscribe#1");
            Assert.Equal(new[] { "FT中文网", "虎嗅网", "中国新闻网", "南都娱乐周刊" }, Tiles(phone));
            phone.Tap("pin to start#3");
            // The pinned tile's link carries the section identity 0_1116054.
            Assert.Contains(ShellTile.ActiveTiles, t => t.NavigationUri.OriginalString.Contains("section_identity=0_1116054"));
            // A section of type 0 with id 111605 finds no tile, so the lookup matches the whole
            // identity and not a prefix of it.
            Assert.Null(LiveTileUtils.GetTile(new Section { SectionType = "0", SectionID = "111605" }));
            // A second pin of the same tile gives a toast instead of a second tile.
            phone.Tap("pin to start#3");
            Assert.Contains("已经固定到桌面", toasts);

            phone.Quit();
            // The restart opens on the cover, so btnGoMainPage is tapped before the saved order is
            // read.
            phone = Phone.Start(false);
            phone.Tap("btnGoMainPage");
            Assert.Equal(new[] { "FT中文网", "虎嗅网", "中国新闻网", "南都娱乐周刊" }, Tiles(phone));
        }

        [Fact]
        public void Lifetime_AnAppComesBackToItsPageAndChannels_KeptOrTombstoned_AndClosingStampsTheExitTime()
        {
            var phone = TestPhone.StartThroughWizard(0);
            phone.Tap("borderHotSection");
            Assert.IsType<SectionPage>(phone.Page);
            var list = phone.Find<ListBox>("LbStatuses");
            // The count is taken before deactivating, to check that the same list comes back.
            int shown = list.Items.Count;

            phone.Deactivate();
            phone.Activate();
            // shown > 0 keeps the check from passing on a list that is still empty.
            Assert.True(shown > 0 && phone.WaitFor(() => list.Items.Count == shown));
            phone.Deactivate();
            // A second deactivation writes the session file that the tombstoned return reads from.
            Assert.True(IsolatedStorageFileUtils.FileExists(Constants.Path_User_Session));
            // Activate(true) returns as if tombstoned, and the section page is rebuilt from the
            // session.
            phone.Activate(true);
            Assert.IsType<SectionPage>(phone.Page);
            Assert.True(phone.Back());
            phone.Tap("btnGoMainPage");
            Assert.Equal(new[] { "虎嗅网", "FT中文网", "中国新闻网", "南都娱乐周刊" }, Tiles(phone));

            // Ticks are taken just before quitting, so the stored exit time must fall between this
            // value and now.
            long before = DateTime.Now.Ticks;
            phone.Quit();
            Assert.InRange(PersistData.GetValueOrDefault<long>("LastExitTime", 0), before, DateTime.Now.Ticks);
        }
    }
}
