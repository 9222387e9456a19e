/*
 * Keeps the user settings as four groups plus the signed-in account, and saves the whole object to
 * a file cache under Constants.Path_User_Setting. Initialize loads that saved copy or fills in
 * defaults. Changes made through setters and helpers stay in memory until Persist writes
 * everything back, and most social binding helpers call Persist themselves. Other methods turn
 * stored integers into fonts, sizes, labels and download counts, report and locate third-party
 * bindings, and ClearCache deletes cached content files on a background worker.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.OpenAPI.Common;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Caching;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Settings;

namespace CydaLin.Cherry.Phone.Core
{
    /// <summary>
    /// Only members marked DataMember are serialized, under the lowercase names given, so
    /// IsLoggedOn and the helper methods are not part of the saved data.
    /// </summary>
    [DataContract]
    public class SettingsContext : ContextBase<SettingsContext>
    {
        /// <summary>
        /// The four groups start as fresh instances, so their getters return objects even before
        /// Initialize runs; account starts null, which IsLoggedOn reads as logged off.
        /// </summary>
        private BasicSettings basic = new BasicSettings();
        private DownloadSettings download = new DownloadSettings();
        private SocialSettings social = new SocialSettings();
        private RestSettings rest = new RestSettings();
        private CydaLin.Cherry.Service.Models.Account account;

        [DataMember(Name = "basic")]
        public BasicSettings Basic
        {
            get
            {
                return basic;
            }

            set
            {
                // The setter skips both the assignment and the notification when the new value
                // compares equal to the stored one, so assigning the same instance again raises no
                // change; the other setters follow the same pattern.
                if (basic != value)
                {
                    basic = value;
                    OnPropertyChanged(m => m.Basic);
                }
            }
        }

        [DataMember(Name = "download")]
        public DownloadSettings Download
        {
            get
            {
                return download;
            }

            set
            {
                if (download != value)
                {
                    download = value;
                    OnPropertyChanged(m => m.Download);
                }
            }
        }

        [DataMember(Name = "social")]
        public SocialSettings Social
        {
            get
            {
                return social;
            }

            set
            {
                if (social != value)
                {
                    social = value;
                    OnPropertyChanged(m => m.Social);
                }
            }
        }

        [DataMember(Name = "rest")]
        public RestSettings Rest
        {
            get
            {
                return rest;
            }

            set
            {
                if (rest != value)
                {
                    rest = value;
                    OnPropertyChanged(m => m.Rest);
                }
            }
        }

        [DataMember(Name = "account")]
        public CydaLin.Cherry.Service.Models.Account Account
        {
            get
            {
                return account;
            }

            set
            {
                if (account != value)
                {
                    account = value;
                    OnPropertyChanged(m => m.Account);
                    // IsLoggedOn is computed from Account and has no setter of its own, so it is
                    // notified here whenever Account changes.
                    OnPropertyChanged(m => m.IsLoggedOn);
                }
            }
        }

        public bool IsLoggedOn
        {
            get
            {
                // Logged on means an account exists and its ID is non-empty; an account object
                // with a null or empty ID counts as logged off.
                if (Account == null)
                {
                    return false;
                }

                if (string.IsNullOrEmpty(Account.ID))
                {
                    return false;
                }

                return true;
            }
        }

        public void Initialize()
        {
            var cache = Cache.GetCache(CachePolicy.File);
            // A null result, meaning no saved settings, selects the defaults branch below.
            var settings = cache.Get<SettingsContext>(Constants.Path_User_Setting);

            // Every group is first replaced with a fresh instance, so a group missing from the
            // saved copy ends up as new empty settings rather than keeping the values it had
            // before this call.
            Rest = new RestSettings();
            Social = new SocialSettings();
            Download = new DownloadSettings();
            Basic = new BasicSettings();

            if (settings != null)
            {
                if (settings.Basic != null)
                {
                    // Each saved group replaces the fresh one only when present, and it goes
                    // through the setters so change notifications fire.
                    Basic = settings.Basic;
                }

                if (settings.Download != null)
                {
                    Download = settings.Download;
                }

                if (settings.Social != null)
                {
                    Social = settings.Social;
                }

                if (settings.Rest != null)
                {
                    Rest = settings.Rest;
                }

                // Account is copied even when null, so a saved logged-off state clears any current
                // account and, through the setter, updates IsLoggedOn.
                Account = settings.Account;
            }
            else
            {
                // First-run defaults: skin 0 (which IsWhiteSkin treats as white), luminance 0,
                // double tap on, 20 items per download on Wi-Fi only with tiles enabled, and no
                // email address or account. Social keeps its fresh instance.
                Basic.Skin = 0;
                Basic.Luminance = 0;
                Basic.IsEnableDoubleTap = true;
                Download.Count = 20;
                Download.IsWifiOnly = true;
                Download.IsEnableTile = true;
                Rest.DefaultEmailAddress = string.Empty;
                Account = null;
            }
        }

        public void Persist()
        {
            var cache = Cache.GetCache(CachePolicy.File);
            // Stores this entire object, so every group and the account are written together;
            // nothing set through the other methods reaches storage until this runs.
            cache.Add(Constants.Path_User_Setting, this);
        }

        public void ClearCache()
        {
            // Deletion runs on a BackgroundWorker so the caller returns at once; the busy
            // indicator starts inside DoWork and is stopped in RunWorkerCompleted.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (sender, e) =>
            {
                GlobalIndicator.Instance.StartBusy();

                // An exception in any step ends all remaining deletions and is swallowed, so the
                // worker still completes normally.
                try
                {
                    // Loose files are removed from three folders (statuses data, others, cover
                    // page), each listed with a "*" pattern and deleted by joining the folder, the
                    // separator and the returned name.
                    string[] files = IsolatedStorageFileUtils.GetAllFiles(Constants.StatusesDataDir + Constants.DirectorySeparatorChar, "*");
                    foreach (var item in files)
                    {
                        IsolatedStorageFileUtils.DeleteFile(Constants.StatusesDataDir + Constants.DirectorySeparatorChar + item);
                    }

                    string[] otherFiles = IsolatedStorageFileUtils.GetAllFiles(Constants.OthersDir + Constants.DirectorySeparatorChar, "*");
                    foreach (var item in otherFiles)
                    {
                        IsolatedStorageFileUtils.DeleteFile(Constants.OthersDir + Constants.DirectorySeparatorChar + item);
                    }

                    string[] coverFiles = IsolatedStorageFileUtils.GetAllFiles(Constants.CoverPage + Constants.DirectorySeparatorChar, "*");
                    foreach (var item in coverFiles)
                    {
                        IsolatedStorageFileUtils.DeleteFile(Constants.CoverPage + Constants.DirectorySeparatorChar + item);
                    }

                    // The original and thumbnail folders are cleared by deleting each subdirectory
                    // listed under them, not individual files.
                    string[] originalDirs = IsolatedStorageFileUtils.GetAllDirectorys(Constants.StatusesOriginalDir, "/*");
                    foreach (var item in originalDirs)
                    {
                        IsolatedStorageFileUtils.DeleteDirectory(Constants.StatusesOriginalDir + Constants.DirectorySeparatorChar + item);
                    }

                    string[] thumbnailDirs = IsolatedStorageFileUtils.GetAllDirectorys(Constants.StatusesThumbnailDir, "/*");
                    foreach (var item in thumbnailDirs)
                    {
                        IsolatedStorageFileUtils.DeleteDirectory(Constants.StatusesThumbnailDir + Constants.DirectorySeparatorChar + item);
                    }
                }
                catch (Exception)
                {
                }
            };
            bw.RunWorkerCompleted += (sender, e) =>
            {
                // Runs after DoWork in every case, because DoWork catches its own exceptions.
                GlobalIndicator.Instance.StopBusy();
                ToastPrompt.Show("清除缓存成功");
            };

            // RunWorkerAsync starts DoWork on a thread-pool thread; this method returns before any
            // file is removed.
            bw.RunWorkerAsync();
        }

        public int GetFontSize()
        {
            // Basic.FontSize holds -1, 0 or 1, which map to sizes 24, 26 and 28 (for example, a
            // stored 1 gives 28). Any other stored value falls back to 26, the same as 0.
            int size = 26;
            switch (Basic.FontSize)
            {
                case 1:
                    size = 28;
                    break;
                case 0:
                    size = 26;
                    break;
                case -1:
                    size = 24;
                    break;
                default:
                    size = 26;
                    break;
            }

            return size;
        }

        public FontSizeType GetFontSizeType()
        {
            // Uses the same -1/0/1 encoding as GetFontSize and returns Small, Public or Large;
            // unknown values read as Public.
            FontSizeType type = FontSizeType.Public;
            switch (Basic.FontSize)
            {
                case -1:
                    type = FontSizeType.Small;
                    break;
                case 0:
                    type = FontSizeType.Public;
                    break;
                case 1:
                    type = FontSizeType.Large;
                    break;
                default:
                    type = FontSizeType.Public;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Inverse of GetFontSizeType: writes -1, 0 or 1 into Basic.FontSize. An unrecognized type
        /// leaves the stored value unchanged, and nothing is saved until Persist runs.
        /// </summary>
        public void SetFontSize(FontSizeType type)
        {
            switch (type)
            {
                case FontSizeType.Small:
                    Basic.FontSize = -1;
                    break;
                case FontSizeType.Public:
                    Basic.FontSize = 0;
                    break;
                case FontSizeType.Large:
                    Basic.FontSize = 1;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the stored Basic.FontFamily and passes it to the overload below.
        /// </summary>
        public string GetFontFamily()
        {
            return GetFontFamily(Basic.FontFamily);
        }

        /// <summary>
        /// Takes the integer directly, so a caller can look up a family name for a value that is
        /// not stored.
        /// </summary>
        public string GetFontFamily(int fontFamily)
        {
            // Only 1 gives "Microsoft Mhei"; 0 and every other value give "DengXian".
            switch (fontFamily)
            {
                case 0:
                    return "DengXian";
                case 1:
                    return "Microsoft Mhei";
                default:
                    return "DengXian";
            }
        }

        public FontWeight GetFontWeight()
        {
            // Always returns Normal, whatever the stored settings hold.
            return FontWeights.Normal;
        }

        public FontFamilyType GetFontFamilyType()
        {
            FontFamilyType type;
            // Uses the same 0/1 encoding as GetFontFamily: 1 is YaHei, while 0 and anything else
            // are DengXian.
            switch (Basic.FontFamily)
            {
                case 0:
                    type = FontFamilyType.DengXian;
                    break;
                case 1:
                    type = FontFamilyType.YaHei;
                    break;
                default:
                    type = FontFamilyType.DengXian;
                    break;
            }

            return type;
        }

        public void SetFontFamily(FontFamilyType type)
        {
            // Unlike SetFontSize, an unrecognized type is not ignored here; it resets the stored
            // family to 0 (DengXian).
            switch (type)
            {
                case FontFamilyType.DengXian:
                    Basic.FontFamily = 0;
                    break;
                case FontFamilyType.YaHei:
                    Basic.FontFamily = 1;
                    break;
                default:
                    Basic.FontFamily = 0;
                    break;
            }
        }

        public string GetLuminanceString()
        {
            // Lower luminance maps to the first label: values up to 70 give "高", values below 140
            // give "中", and all others give "低"; for example, 100 gives "中". The middle test reads
            // the value through App.Settings rather than this instance's Basic.
            if (Basic.Luminance <= 70)
            {
                return "高";
            }
            else if (App.Settings.Basic.Luminance < 140)
            {
                return "中";
            }
            else
            {
                return "低";
            }
        }

        public int GetDownloadIndex()
        {
            // Only a count of exactly 20 is index 0; every other count, including the 40 produced
            // by GetDownloadCount(1), is index 1.
            if (Download.Count == 20)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        public int GetDownloadCount(int index)
        {
            // Inverse of GetDownloadIndex: index 0 gives 20 and any other index gives 40, so a
            // stored count of 30 would round-trip through index 1 to 40.
            if (index == 0)
            {
                return 20;
            }
            else
            {
                return 40;
            }
        }

        public bool IsWhiteSkin()
        {
            // Skin 0, which Initialize sets on a first run, counts as white; every other value
            // does not.
            if (Basic.Skin == 0)
            {
                return true;
            }

            return false;
        }

        #region 第三方绑定相关

        public void InitializeSocial(string address)
        {
            // A null or empty address returns before any binding item is created or anything is
            // saved.
            if (string.IsNullOrEmpty(address))
            {
                return;
            }

            if (Social.Email == null)
            {
                Social.Email = new EmailBindItem();
            }

            // Equals against a null stored address is false, so the first address is always saved;
            // repeating the same address writes nothing.
            if (!address.Equals(Social.Email.EmailAddress))
            {
                Social.Email.EmailAddress = address;
                Persist();
            }
        }

        public void InitializeSocial(ThirdPartyBindType type, string accessToken)
        {
            // An empty token returns without saving. Each supported type gets its binding item
            // created on demand and its token replaced; any other type changes nothing but still
            // triggers Persist.
            if (string.IsNullOrEmpty(accessToken))
            {
                return;
            }

            if (type == ThirdPartyBindType.DouBanBroadcast)
            {
                if (Social.DouBanBroadcast == null)
                {
                    Social.DouBanBroadcast = new DouBanBroadcastBindItem();
                }

                Social.DouBanBroadcast.AccessToken = accessToken;
            }
            else if (type == ThirdPartyBindType.YouDaoNote)
            {
                if (Social.YouDaoNote == null)
                {
                    Social.YouDaoNote = new YouDaoNoteBindItem();
                }

                Social.YouDaoNote.AccessToken = accessToken;
            }
            else if (type == ThirdPartyBindType.YinXiang)
            {
                if (Social.YinXiang == null)
                {
                    Social.YinXiang = new YinXiangBindItem();
                }

                Social.YinXiang.AccessToken = accessToken;
            }
            else if (type == ThirdPartyBindType.GoogleReader)
            {
                if (Social.GoogleReader == null)
                {
                    Social.GoogleReader = new GoogleReaderBindItem();
                }

                Social.GoogleReader.AccessToken = accessToken;
            }
            else if (type == ThirdPartyBindType.Evernote)
            {
                if (Social.Evernote == null)
                {
                    Social.Evernote = new EvernoteBindItem();
                }

                Social.Evernote.AccessToken = accessToken;
            }

            Persist();
        }

        public void InitializeSocial(ThirdPartyBindType type, string userName, string pwd)
        {
            // Both user name and password are required, and nothing is stored if either is empty.
            // Only Instapaper and Pocket are handled here; other types reach Persist with no
            // change.
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(pwd))
            {
                return;
            }

            if (type == ThirdPartyBindType.Instapaper)
            {
                if (Social.Instapaper == null)
                {
                    Social.Instapaper = new InstapaperBindItem();
                }

                Social.Instapaper.UserName = userName;
                Social.Instapaper.Pwd = pwd;
            }
            else if (type == ThirdPartyBindType.Pocket)
            {
                if (Social.Pocket == null)
                {
                    Social.Pocket = new PocketBindItem();
                }

                Social.Pocket.UserName = userName;
                Social.Pocket.Pwd = pwd;
            }

            Persist();
        }

        public void InitializeSocial(ThirdPartyBindType type, string accessToken, string refreshToken, string tokenType)
        {
            // Only HuaBan uses this set of tokens. refreshToken and tokenType are stored as given,
            // even when null or empty, because only accessToken is checked.
            if (string.IsNullOrEmpty(accessToken))
            {
                return;
            }

            if (type == ThirdPartyBindType.HuaBan)
            {
                if (Social.HuaBan == null)
                {
                    Social.HuaBan = new HuaBanBindItem();
                }

                Social.HuaBan.AccessToken = accessToken;
                Social.HuaBan.RefreshToken = refreshToken;
                Social.HuaBan.TokenType = tokenType;
            }

            Persist();
        }

        public void InitializeSocial(Section section, bool isPersist = true)
        {
            // A null section returns without saving, even when isPersist is true.
            if (section == null)
            {
                return;
            }

            // SectionType is a string, so it is compared with the text of each number: "4" binds
            // Sina Weibo, "5" Tencent Weibo and "9" Renren. Other section types copy nothing.
            if (section.SectionType == 4.ToString())
            {
                if (Social.SinaWeibo == null)
                {
                    Social.SinaWeibo = new SinaBindItem();
                }

                // The section's ID, type and title become the binding's SectionID, SectionType and
                // BindTitle, overwriting any earlier binding for the same service.
                Social.SinaWeibo.SectionID = section.SectionID;
                Social.SinaWeibo.SectionType = section.SectionType;
                Social.SinaWeibo.BindTitle = section.Title;
            }
            else if (section.SectionType == 5.ToString())
            {
                if (Social.TencentWeibo == null)
                {
                    Social.TencentWeibo = new TencentBindItem();
                }

                Social.TencentWeibo.SectionID = section.SectionID;
                Social.TencentWeibo.SectionType = section.SectionType;
                Social.TencentWeibo.BindTitle = section.Title;
            }
            else if (section.SectionType == 9.ToString())
            {
                if (Social.Renren == null)
                {
                    Social.Renren = new RenrenBindItem();
                }

                Social.Renren.SectionID = section.SectionID;
                Social.Renren.SectionType = section.SectionType;
                Social.Renren.BindTitle = section.Title;
            }

            // Passing false lets a caller apply several sections and then save once with Persist.
            if (isPersist)
            {
                Persist();
            }
        }

        public bool IsThirdPartyBind(ThirdPartyBindType type)
        {
            bool isBind = false;

            // The CydaLin type counts as bound when IsLoggedOn is true. Every other listed type
            // needs a non-null binding item whose IsBind() returns true, and unlisted types report
            // false.
            switch (type)
            {
                case ThirdPartyBindType.SinaWeibo:
                    if (Social.SinaWeibo != null && Social.SinaWeibo.IsBind())
                    {
                        isBind = true;
                    }

                    break;
                case ThirdPartyBindType.TencentWeibo:
                    if (Social.TencentWeibo != null && Social.TencentWeibo.IsBind())
                    {
                        isBind = true;
                    }

                    break;
                case ThirdPartyBindType.CydaLin:
                    if (IsLoggedOn)
                    {
                        isBind = true;
                    }

                    break;
                case ThirdPartyBindType.RenRen:
                    if (Social.Renren != null && Social.Renren.IsBind())
                    {
                        isBind = true;
                    }

                    break;
                case ThirdPartyBindType.HuaBan:
                    if (Social.HuaBan != null && Social.HuaBan.IsBind())
                    {
                        isBind = true;
                    }

                    break;
                case ThirdPartyBindType.DouBanBroadcast:
                    if (Social.DouBanBroadcast != null && Social.DouBanBroadcast.IsBind())
                    {
                        isBind = true;
                    }

                    break;
                case ThirdPartyBindType.YouDaoNote:
                    if (Social.YouDaoNote != null && Social.YouDaoNote.IsBind())
                    {
                        isBind = true;
                    }

                    break;
                case ThirdPartyBindType.YinXiang:
                    if (Social.YinXiang != null && Social.YinXiang.IsBind())
                    {
                        isBind = true;
                    }

                    break;
                case ThirdPartyBindType.Email:
                    if (Social.Email != null && Social.Email.IsBind())
                    {
                        isBind = true;
                    }

                    break;
                case ThirdPartyBindType.Instapaper:
                    if (Social.Instapaper != null && Social.Instapaper.IsBind())
                    {
                        isBind = true;
                    }

                    break;
                case ThirdPartyBindType.Pocket:
                    if (Social.Pocket != null && Social.Pocket.IsBind())
                    {
                        isBind = true;
                    }

                    break;
                case ThirdPartyBindType.GoogleReader:
                    if (Social.GoogleReader != null && Social.GoogleReader.IsBind())
                    {
                        isBind = true;
                    }

                    break;
                case ThirdPartyBindType.Evernote:
                    if (Social.Evernote != null && Social.Evernote.IsBind())
                    {
                        isBind = true;
                    }

                    break;
                default:
                    break;
            }

            return isBind;
        }

        public string GetDefaultEmailAddress()
        {
            // Returns an empty string, never null, when there is no email binding or its address
            // is empty.
            if (Social.Email == null || string.IsNullOrEmpty(Social.Email.EmailAddress))
            {
                return string.Empty;
            }

            return Social.Email.EmailAddress;
        }

        public string GetBindUrl(ThirdPartyBindType type)
        {
            string url = string.Empty;
            // CydaLin opens the login page and Email opens the email sharing settings page. The
            // others open the shared OpenAccountLogin page with the AuthorizeType enum name as the
            // query value, for example "?AuthorizeType=Evernote". Unlisted types return an empty
            // string.
            switch (type)
            {
                case ThirdPartyBindType.CydaLin:
                    url = "/LoginPage.xaml";
                    break;
                case ThirdPartyBindType.SinaWeibo:
                    url = "/OpenAccountLogin.xaml?AuthorizeType=" + AuthorizeType.SinaWeibo;
                    break;
                case ThirdPartyBindType.TencentWeibo:
                    url = "/OpenAccountLogin.xaml?AuthorizeType=" + AuthorizeType.TencentWeibo;
                    break;
                case ThirdPartyBindType.RenRen:
                    url = "/OpenAccountLogin.xaml?AuthorizeType=" + AuthorizeType.Renren;
                    break;
                case ThirdPartyBindType.DouBanBroadcast:
                    url = "/OpenAccountLogin.xaml?AuthorizeType=" + AuthorizeType.DouBanBroadcast;
                    break;
                case ThirdPartyBindType.GoogleReader:
                    url = "/OpenAccountLogin.xaml?AuthorizeType=" + AuthorizeType.GoogleReader;
                    break;
                case ThirdPartyBindType.Email:
                    url = "/EmailShareSettingPage.xaml";
                    break;
                case ThirdPartyBindType.YouDaoNote:
                    url = "/OpenAccountLogin.xaml?AuthorizeType=" + AuthorizeType.YouDaoNote;
                    break;
                case ThirdPartyBindType.YinXiang:
                    url = "/OpenAccountLogin.xaml?AuthorizeType=" + AuthorizeType.YinXiang;
                    break;
                case ThirdPartyBindType.Instapaper:
                    url = "/OpenAccountLogin.xaml?AuthorizeType=" + AuthorizeType.Instapaper;
                    break;
                case ThirdPartyBindType.Pocket:
                    url = "/OpenAccountLogin.xaml?AuthorizeType=" + AuthorizeType.Pocket;
                    break;
                case ThirdPartyBindType.HuaBan:
                    url = "/OpenAccountLogin.xaml?AuthorizeType=" + AuthorizeType.HuaBan;
                    break;
                case ThirdPartyBindType.Evernote:
                    url = "/OpenAccountLogin.xaml?AuthorizeType=" + AuthorizeType.Evernote;
                    break;
                default:
                    break;
            }

            return url;
        }

        #endregion
    }
}
