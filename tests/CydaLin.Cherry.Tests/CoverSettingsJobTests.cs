/*
 * Checks the cover page, the lock-screen picture, the settings pages and the live tile. The cover
 * tests start past the wizard, wait until the server's covers and their pictures are stored, and
 * then restart to see a stored cover shown. The lock screen and the live tile share one periodic
 * task, named by LiveTileTask, and RunAgent runs the background agent once to move the lock screen
 * on or redraw a tile. Settings are set, then read again after a restart. PictureWords reads the
 * words kept in a tile picture's JPEG comment segment.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Phone;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.ScheduledAgent.Models;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Caching;
using CydaLin.Cherry.Service.Models;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Windows.Phone.System.UserProfile;
using Xunit;

namespace CydaLin.Cherry.Tests
{
    using Phone = PhoneHost.Phone;

    /// <summary>The cover page, the lock-screen picture, the settings pages and the live tile.</summary>
    public class CoverSettingsJobTests
    {
        /// <summary>
        /// The name of the periodic task that serves both the lock screen and the live tile.
        /// </summary>
        const string LiveTileTask = "CherryLiveTileTask";

        /// <summary>A fresh phone whose lock screen is its own; the wizard done, then a new start opens the cover.</summary>
        static Phone StartPastWizard()
        {
            // Set before the start so the app begins without the lock screen.
            LockScreenManager.IsProvidedByCurrentApplication = false;
            var phone = TestPhone.StartThroughWizard();
            phone.Quit();
            // The wizard ran at the first start, so this start opens the cover page.
            return Phone.Start(false);
        }

        static ObservableCollection<CoverStatus> StoredCovers()
        {
            // Reads the cover list from the file cache; the result can be null when nothing is
            // stored.
            return Cache.GetCache(CachePolicy.File).Get<ObservableCollection<CoverStatus>>(Constants.Path_CoverStatus);
        }

        static string Picture(CoverStatus cover)
        {
            // Where a cover's picture is kept, built from its original address.
            return ImageHelper.GetImageStoreUrl(Constants.CoverPage, cover.OriginalImageUrl);
        }

        static byte[] Stored(string path)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Returns null when the file is missing, otherwise all of its bytes.
                if (!store.FileExists(path)) return null;
                using (var s = store.OpenFile(path, FileMode.Open, FileAccess.Read))
                using (var m = new MemoryStream())
                {
                    s.CopyTo(m);
                    return m.ToArray();
                }
            }
        }

        static bool CoversStored()
        {
            var covers = StoredCovers();
            // True only when a list exists, holds at least one cover, and every cover's picture
            // file is stored.
            return covers != null && covers.Count > 0 && covers.All(c => Stored(Picture(c)) != null);
        }

        static bool CoverShown(Phone phone)
        {
            // A cover that is still fading is below opacity 1 and counts as not shown.
            return Phone.Walk(phone.Page).Any(e => e.Name == "gridCover" && e.Opacity == 1);
        }

        [Fact]
        public void Cover_LoadsTheServersCovers_StoresTheirPictures_ShowsOne_AndGivesWayToTheHomePage()
        {
            var phone = StartPastWizard();

            // nothing stored yet at this start: the default picture and words
            Assert.Equal("学会让自己安静，把思维沉浸下来。", phone.Find<TextBlock>("lblCoverContent").Text);
            Assert.True(phone.WaitFor(CoversStored));
            var covers = StoredCovers();
            // The server sends three covers.
            Assert.Equal(3, covers.Count);
            Assert.All(covers, c => Assert.StartsWith("Cherry/CoverPage/", Picture(c)));

            phone.Quit();
            phone = Phone.Start(false);
            // The next start shows the words of the first stored cover.
            Assert.Equal(covers[0].Content, phone.Find<TextBlock>("lblCoverContent").Text);
            var shown = (BitmapImage)phone.Find<System.Windows.Controls.Image>("imageNew").Source;
            var stored = new BitmapImage();
            stored.SetSource(new MemoryStream(Stored(Picture(covers[0]))));
            // A width above zero keeps the size check below from passing on two empty images.
            Assert.True(shown.PixelWidth > 0);
            // Equal pixel sizes show that the cover on screen was decoded from the stored file.
            Assert.Equal(new[] { stored.PixelWidth, stored.PixelHeight }, new[] { shown.PixelWidth, shown.PixelHeight });

            phone.Tap("btnGoMainPage");
            Assert.True(phone.WaitFor(() => !CoverShown(phone)));
            // Swiping the header back brings the cover in again.
            phone.Swipe("gridHeader", false);
            Assert.True(phone.WaitFor(() => CoverShown(phone)));
        }

        [Fact]
        public void LockScreen_ChosenInSettings_GetsAStoredCover_TheAgentMovesItOn()
        {
            var phone = StartPastWizard();
            Assert.True(phone.WaitFor(CoversStored));
            var covers = StoredCovers();
            phone.Tap("btnGoMainPage");
            phone.Tap("btnSettings");
            // The label before the app has the lock screen.
            Assert.Equal("点击开启", phone.Find<TextBlock>("lblLockScreenImage").Text);

            phone.Tap("btnLockScreenImage");
            // The first tap makes the first stored cover the lock screen, through an ms-appdata
            // local address.
            Assert.Equal("ms-appdata:///local/" + Picture(covers[0]), LockScreen.GetImageUri().OriginalString);
            Assert.Equal("点击取消", phone.Find<TextBlock>("lblLockScreenImage").Text);
            // Taking the lock screen also registers the shared periodic task.
            Assert.NotNull(ScheduledActionService.Find(LiveTileTask));

            // once it is the app's, the button opens the phone's lock-screen settings instead
            phone.Tap("btnLockScreenImage");
            Assert.Equal("Launcher: Uri=ms-settings-lock:", TaskLog.All.Last());
            Assert.Equal("ms-appdata:///local/" + Picture(covers[0]), LockScreen.GetImageUri().OriginalString);

            // One agent run moves the lock screen to the next cover.
            Assert.Equal(AgentExitReason.Completed, phone.RunAgent());
            string next = LockScreen.GetImageUri().OriginalString;
            Assert.Equal("ms-appdata:///local/" + Picture(covers[1]), next);
            // The address prefix is cut off to get the store path, and the file behind it must
            // exist.
            Assert.NotNull(Stored(next.Substring("ms-appdata:///local/".Length)));
        }

        [Fact]
        public void LiveTileToggle_OffThenOn_RemovesAndAddsThePeriodicTask_UnlessTheLockScreenIsTheApps_AndTheSettingOutlivesARestart()
        {
            LockScreenManager.IsProvidedByCurrentApplication = false;
            var phone = TestPhone.Start();
            phone.Tap("btnSettings");
            phone.Tap("spLiveTile");
            // The live tile is on by default.
            Assert.Equal(true, phone.Find<ToggleSwitch>("toggleSwitch").IsChecked);

            // while the lock screen is the app's, turning the tile off keeps the periodic task they share
            LockScreenManager.IsProvidedByCurrentApplication = true;
            phone.Tap("toggleSwitch");
            ScheduledAction kept = ScheduledActionService.Find(LiveTileTask);
            // Set back right after the tap, so the rest of the test sees a lock screen that is not
            // the app's.
            LockScreenManager.IsProvidedByCurrentApplication = false;
            Assert.False(App.Settings.Download.IsEnableTile);
            Assert.NotNull(kept);

            phone.Tap("toggleSwitch");
            phone.Tap("toggleSwitch");
            // On, then off again with the lock screen not the app's, removes the task.
            Assert.Null(ScheduledActionService.Find(LiveTileTask));
            phone.Back();
            Assert.Equal("关闭", phone.Find<TextBlock>("lblLiveTile").Text);
            phone.Quit();

            phone = Phone.Start(false);
            // The off setting was saved and survives the restart.
            Assert.False(App.Settings.Download.IsEnableTile);
            phone.Tap("btnSettings");
            phone.Tap("spLiveTile");
            Assert.Equal(false, phone.Find<ToggleSwitch>("toggleSwitch").IsChecked);
            phone.Tap("toggleSwitch");
            var task = (PeriodicTask)ScheduledActionService.Find(LiveTileTask);
            // The expiry is 14 days from today's midnight, so it matches
            // DateTime.Today.AddDays(14) exactly.
            Assert.Equal(DateTime.Today.AddDays(14), task.ExpirationTime);
            phone.Back();
            phone.Quit();

            Phone.Start(false);
            // Turning the tile on again was also saved.
            Assert.True(App.Settings.Download.IsEnableTile);
        }

        static string ModeImage(Phone phone)
        {
            // The file that the mode image currently shows.
            return ((BitmapImage)phone.Find<System.Windows.Controls.Image>("imageMode").Source).UriSource.OriginalString;
        }

        [Fact]
        public void Settings_SkinCountAndBrightness_ShowAgainAfterARestart_AndTheSkinGoesBackToWhite()
        {
            var phone = TestPhone.Start();
            phone.Tap("btnSettings");
            // Index 1 of the offline count is 40, as the restart below shows.
            phone.Select("lpOfflineCount", 1);
            phone.Tap("spLuminance");
            // Sliding left by 150 lowers the brightness to the low level.
            phone.Slide("sliderLuminance", -150);
            phone.Back();
            Assert.Equal("当前屏幕亮度为：低", phone.Find<TextBlock>("lblLuminanceTips").Text);

            // the skin: the page is built again with the black dictionary, the back key goes home
            phone.Select("lpSkin", 1);
            // Changing the skin reloads the settings page with refreshIndex=0.
            Assert.Equal("/SettingsPage.xaml?refreshIndex=0", phone.App.RootFrame.CurrentSource.OriginalString);
            Assert.Equal(1, phone.Find<ListPicker>("lpSkin").SelectedIndex);
            // Single throws unless exactly one merged dictionary is loaded.
            Assert.Contains("/Skin/Black/", Application.Current.Resources.MergedDictionaries.Single().Source.OriginalString);
            phone.Back();
            Assert.IsType<MainPage>(phone.Page);
            // After the skin change the home page takes its images from the Black folder.
            Assert.StartsWith("/Assets/Images/Black/", ModeImage(phone));
            phone.Quit();

            phone = Phone.Start(false);
            phone.Tap("btnSettings");
            Assert.Equal(1, phone.Find<ListPicker>("lpSkin").SelectedIndex);
            Assert.Equal(1, phone.Find<ListPicker>("lpOfflineCount").SelectedIndex);
            Assert.Equal(40, App.Settings.Download.Count);
            Assert.Equal("当前屏幕亮度为：低", phone.Find<TextBlock>("lblLuminanceTips").Text);

            // Index 0 is the white skin, whose images come from the Generic folder.
            phone.Select("lpSkin", 0);
            Assert.Equal(0, phone.Find<ListPicker>("lpSkin").SelectedIndex);
            phone.Back();
            Assert.StartsWith("/Assets/Images/Generic/", ModeImage(phone));
            phone.Quit();
            phone = Phone.Start(false);
            Assert.StartsWith("/Assets/Images/Generic/", ModeImage(phone));
        }

        /// <summary>The words a tile picture shows (the stand-in keeps them as the JPEG's comment).</summary>
        static string PictureWords(byte[] jpeg)
        {
            // The bytes after the start marker must be FF FE, the JPEG comment marker; anything
            // shorter or different gives "".
            if (jpeg == null || jpeg.Length < 6 || jpeg[2] != 0xFF || jpeg[3] != 0xFE) return "";
            // Bytes 4 and 5 are the segment length in big-endian order and include those two
            // bytes: for example 0x00 0x0C gives 12 − 2 = 10 bytes of text from offset 6.
            return Encoding.UTF8.GetString(jpeg, 6, ((jpeg[4] << 8) | jpeg[5]) - 2);
        }

        [Fact]
        public void PinnedSectionTile_TheAgentRegisteredForIt_ShowsTheTitleTheServerSent()
        {
            var phone = TestPhone.StartThroughWizard();
            Section section = UserSectionHelper.Instance.UserSections.First(s => s.Title == "今日热点");
            ShellTile old = LiveTileUtils.GetTile(section);
            // An existing tile is deleted so PinToStart makes a new one.
            if (old != null) old.Delete();

            phone.Run(() => LiveTileUtils.PinToStart(section));
            ShellTile tile = LiveTileUtils.GetTile(section);
            Assert.Equal("今日热点", tile.Data.Title);
            // A section identity is type_id, split to build the server query.
            string[] typeAndId = section.SectionIdentity.Split('_');
            // The title is fetched straight from the server to know what the agent should draw.
            string answer = TestServer.Get("http://api.cydalin.com/i/views/livetile.json?sectiontype=" + typeAndId[0] + "&sectionid=" + typeAndId[1]);
            string title = JsonHelper.Deserialize<MessageItem>(answer).Title;
            Assert.False(string.IsNullOrEmpty(title));

            Assert.Equal(AgentExitReason.Completed, phone.RunAgent());
            var data = (FlipTileData)tile.Data;
            // The "isostore:" prefix is cut off to get the store path of the back picture.
            Assert.Contains(title, PictureWords(Stored(data.BackBackgroundImage.OriginalString.Substring("isostore:".Length))));
            Assert.Contains(title, PictureWords(Stored(data.WideBackgroundImage.OriginalString.Substring("isostore:".Length))));
        }
    }
}
