/*
 * Holds the storage paths, API address parts and image URL templates shared across the service.
 * Folder names are plain strings under the Cherry root. File paths join a folder and a file name
 * with "/", and some carry {0} and {1} placeholders for String.Format. API entries are segments
 * that AsyncHttpTask.ResolveUri appends to Api_Base_Url, followed by Api_Format and a query.
 * Several fields are static but not readonly, so code elsewhere can reassign them at run time.
 */
using System;

namespace CydaLin.Cherry.Service
{
    public static class Constants
    {
        /// <summary>
        /// This is a string rather than a char, so it concatenates straight into the path fields
        /// below.
        /// </summary>
        public static readonly String DirectorySeparatorChar = "/";

        public static String DefaultDownloadDir = "shared/transfers";
        /// <summary>
        /// Each folder below spells out the Cherry prefix itself instead of building on RootDir, so
        /// reassigning RootDir does not move them.
        /// </summary>
        public static String RootDir = "Cherry";
        public static String BrowseDir = "Cherry/Browse";
        public static String BehaviorsDir = "Cherry/Behaviors";
        public static String StatusesDir = "Cherry/Statuses";
        public static String StatusesDataDir = "Cherry/Statuses/Data";
        public static String StatusesOriginalDir = "Cherry/Statuses/Original";
        public static String StatusesThumbnailDir = "Cherry/Statuses/Thumbnail";
        public static String SectionsDir = "Cherry/Sections";
        public static String SectionsDataDir = "Cherry/Sections/Data";
        public static String SectionsCoversDir = "Cherry/Sections/Covers";
        public static String SectionsSmallCoverDir = "Cherry/Sections/SmallCovers";
        public static String SectionRecommendCoverDir = "Cherry/Sections/RecommendCovers";
        public static String AccountDir = "Cherry/Account";
        public static String CoverPage = "Cherry/CoverPage";
        public static String OthersDir = "Cherry/Others";
        public static String AllSectionDir = "Cherry/AllSection";



        /// <summary>
        /// Static initializers run in declaration order, so these fields rely on AccountDir,
        /// OthersDir and the separator being declared above them; this one evaluates to
        /// "Cherry/Account/user_settings". Each value is computed once, so reassigning AccountDir
        /// later does not change it.
        /// </summary>
        public static readonly String Path_User_Setting = Constants.AccountDir + Constants.DirectorySeparatorChar + "user_settings";
        public static readonly String Path_User_Section = Constants.AccountDir + Constants.DirectorySeparatorChar + "user_sections";
        public static readonly String Path_User_Favorite = Constants.AccountDir + Constants.DirectorySeparatorChar + "user_favorites";
        public static readonly String Path_User_Session = Constants.AccountDir + Constants.DirectorySeparatorChar + "user_sessions";
        public static readonly String Path_All_Section = Constants.OthersDir + Constants.DirectorySeparatorChar + "all_sections";
        public static readonly String Path_FeedBack = Constants.OthersDir + Constants.DirectorySeparatorChar + "feedback";
        public static readonly String Path_CoverStatus = Constants.OthersDir + Constants.DirectorySeparatorChar + "cover_status";
        public static readonly String Path_Hot_Thread = Constants.OthersDir + Constants.DirectorySeparatorChar + "hot_thread";

        /// <summary>
        /// Takes a section ID and type. String.Format with 12 and 3 gives
        /// "Cherry/Statuses/Data/statuses_for_12_3", and DownloadStatusHttpTask stores each fetched
        /// status list under that key.
        /// </summary>
        public static readonly String Path_Statuses_For_Section = Constants.StatusesDataDir + Constants.DirectorySeparatorChar + "statuses_for_{0}_{1}";
        /// <summary>
        /// The same name pattern as the path above, with no folder prefix.
        /// </summary>
        public static readonly String Key_Statuses_For_Section = "statuses_for_{0}_{1}";

        /// <summary>
        /// Keys in the file cache where GetSectionClassifyHttpTask and GetSectionRecommendHttpTask
        /// save their parsed replies.
        /// </summary>
        public static readonly String Path_Section_Classify = Constants.AllSectionDir + Constants.DirectorySeparatorChar + "section_classify";
        public static readonly String Path_Section_Rank = Constants.AllSectionDir + Constants.DirectorySeparatorChar + "section_rank";
        public static readonly String Path_Section_Recommend = Constants.AllSectionDir + Constants.DirectorySeparatorChar + "section_recommend";

        /// <summary>
        /// ResolveUri places the segment right after this value, so it has no trailing slash and
        /// every Url_ segment starts with one.
        /// </summary>
        public static readonly String Api_Base_Url = "http://api.feedreader.example";
        /// <summary>
        /// ResolveUri reads Api_Base_Url, so this address applies only where code names it
        /// explicitly.
        /// </summary>
        public static readonly String Api_Base_Url_Test = "http://in-api.feedreader.example";
        /// <summary>
        /// Becomes the extension between segment and query; for example, "/i/status/get" is
        /// requested as "/i/status/get.json?…".
        /// </summary>
        public static readonly String Api_Format = "json";
        public static readonly String Api_DeviceType = "11";
        public static readonly String Api_Key = "YOUR_API_KEY";
        public static readonly String Api_Version = "v3.2.0.0";
        /// <summary>
        /// Each Url_ value is a path segment passed to an AsyncHttpTask constructor, not a full
        /// address.
        /// </summary>
        public static readonly String Url_Show_All_Section  = "/i/section/showall";
        public static readonly String Url_Public_Section = "/i/section/public";
        public static readonly String Url_Current_User_Section = "/i/section/currentuser";
        public static readonly String Url_Get_Status = "/i/status/get";
        public static readonly String Url_Public_Line_Status = "/i/status/publicline";
        public static readonly String Url_Add_Section = "/i/section/add";
        public static readonly String Url_Section_Login = "/i/section/login";
        public static readonly String Url_Sns_Login = "/i/user/snslogin";
        public static readonly String Url_Sync_Section = "/i/section/syncsections";
        public static readonly String Url_Get_Comment_New = "/i/comments/show";
        public static readonly String Url_Get_Comments = "/i/statuses/comments";
        public static readonly String Url_Send_Comment = "/i/statuses/comment";
        public static readonly String Url_User_Register = "/i/user/register";
        public static readonly String Url_Section_UserDefined = "/i/section/userdefined";
        public static readonly String Url_Get_Home_TimeLine = "/i/status/hometimeline";
        public static readonly String Url_Get_Reader_Folders = "/i/reader/allfolder";
        public static readonly String Url_Get_Reader_Articles = "/i/reader/articlelistwithfolder";
        public static readonly String Url_Behavior_Collect = "/i/user/staytime";
        public static readonly String Url_Get_HotStatus = "/i/trends/hotstatus";
        public static readonly String Url_User_Login = "/i/user/login";
        public static readonly String Url_Get_Follower = "/i/friendships/followers";
        public static readonly String Url_Get_Following = "/i/friendships/friends";
        public static readonly String Url_Get_TopicList = "/i/trends/list";
        public static readonly String Url_Get_TopicDetail = "/i/trends/detail";
        public static readonly String Url_Get_TopicStatus = "/i/trends/get";
        public static readonly String Url_Get_Favorites = "/i/favorites/getfavorites";
        public static readonly String Url_Sync_Favorite = "/i/favorites/syncfavorite";
        public static readonly String Url_Sync_Destroyfav = "/i/favorites/syncdestroyfav";
        public static readonly String Url_Get_Recommend = "/i/user/recommend";
        public static readonly String Url_Get_App_Recommend = "/i/views/apprecommend";
        public static readonly String Url_Create_Feedback = "/i/feedback/create";
        public static readonly String Url_Get_Feedback = "/i/feedback/get";
        public static readonly String Url_Get_CoverPage = "/i/views/coverpages";
        public static readonly String Url_Get_HotThread = "/i/trends/hot";
        public static readonly String Url_Get_ShowAds = "/i/views/showads";
        public static readonly String Url_Get_StatusDetail = "/i/status/update";
        public static readonly String Url_Share_Social = "/i/statuses/update";
        public static readonly String Url_Share_DouBanBroadcast = "/i/share/douban";
        public static readonly String Url_Share_YouDaoNote = "/i/share/youdao";
        public static readonly String Url_Share_YinXiang = "/i/share/yinxiang";
        public static readonly String Url_Share_Evernote = "/i/share/evernote";
        public static readonly String Url_Get_SectionClassify = "/i/subscriber/showall";
        public static readonly String Url_Get_SectionRecommend = "/i/subscriber/recommend";
        public static readonly String Url_Get_SectionRank = "/i/subscriber/top";
        public static readonly String Url_Get_SectionGoogleReader = "/i/reader/googlefeed";
        public static readonly String Url_Get_SectionCydaLinReader = "/i/reader/cydalinfeed";
        public static readonly String Img_Proxy_Url = "http://proxy.feedimages.example/proxyImg.php";

        public static readonly String Flurry_Api_Key = "YOUR_FLURRY_API_KEY";
        /// <summary>
        /// Templates with a single {0} placeholder for String.Format.
        /// </summary>
        public static String SectionCoverImageUrl = "http://static.feedimages.example/site/cover/wp/{0}.png";
        public static String SectionSmallCoverImageUrl = "http://static.feedimages.example/site/cover/android/{0}.png";
    }
}
