namespace CydaLin.Cherry.Phone.Common
{
    public class CherryConstants
    {
        /// <summary>
        /// 新浪微博内部开放平台使用的 App Key 。
        /// </summary>
        public const string SinaWeiboApiKey = "YOUR_SINA_WEIBO_APP_KEY";

        /// <summary>
        /// 新浪微博内部开放平台使用的 App Secret 。
        /// </summary>
        public const string SinaWeiboApiSecret = "YOUR_SINA_WEIBO_APP_SECRET";

        /// <summary>
        /// 腾讯微博 App Key 。
        /// </summary>        
        public const string TencentWeiboApiKey = "YOUR_TENCENT_WEIBO_APP_KEY";

        /// <summary>
        /// 腾讯微博 App Secret 。
        /// </summary>   
        public const string TencentWeiboApiSecret = "YOUR_TENCENT_WEIBO_APP_SECRET";

        /// <summary>
        /// 人人的AppID
        /// </summary>
        public const string RenrenAppID = "YOUR_RENREN_APP_ID";

        /// <summary>
        /// 人人的APIKey
        /// </summary>
        public const string RenrenAppKey = "YOUR_RENREN_APP_KEY";

        /// <summary>
        /// 人人的Secret
        /// </summary>
        public const string RenrenAppSecret = "YOUR_RENREN_APP_SECRET";

        /// <summary>
        /// 首次同步条数
        /// </summary>
        public const string LOAD_STATUS_COUNT = "10";

        /// <summary>
        /// Same count as LOAD_STATUS_COUNT; the two values must be changed together.
        /// </summary>
        public const int LOAD_STATUS_COUNT_INT = 10;


        /// <summary>
        /// 数据版本控制
        /// </summary>
        public const string CherryHasUsed_1_0_0 = "cherry_has_used_1_0_0";
        /// <summary>
        /// Each version flag is a separate stored key, so a new data version uses a new name rather
        /// than reusing an old one.
        /// </summary>
        public const string CherryHasUsed_3_1_0 = "cherry_has_used_3_1_0";

        public const string LockScreenDownLoadSetted = "LockScreenDownLoadSetted";

        /// <summary>
        /// 更新微博的最后时间
        /// </summary>
        public const string LastUpdateCoverStatusTime = "LastUpdateCoverStatusTime";

        public const string LastSyncSectionTime = "LastSyncSectionTime";

        /// <summary>
        /// 最后一次退出的时间
        /// </summary>
        public const string LastExitTime = "LastExitTime";

        /// <summary>
        /// 作为后台更新热门话题的时间
        /// </summary>
        public const string LastUpdateHotThreadTime = "LastUpdateHotThreadTime";

        /// <summary>
        /// 5个小时更新一次热门话题
        /// </summary>
        public const long UpdateHotThreadTimeSpan = 5 * 3600 * 1000 * 10000L;

        /// <summary>
        /// 2.5小时后台 更新一次封面状态
        /// </summary>
        public const long UpdateCoverStatusTimeSpan = (long)(2.5 * 3600 * 1000 * 10000L);

        /// <summary>
        /// 1.5小时后台 更新一次微博
        /// </summary>
        public const long UpdateStatusTimeSpan = (long)(1.5 * 3600 * 1000 * 10000L);

        /// <summary>
        /// 更新新闻栏目的时间间隔
        /// </summary>
        public const long SyncSectionTimeSpan = 5 * 3600 * 1000 * 10000L;

        /// <summary>
        /// 冷审贴广告ID
        /// </summary>
        public const string AdSpaceID_0 = "YOUR_AD_SPACE_ID_0";
        public const string AdSpaceID_1 = "YOUR_AD_SPACE_ID_1";

        public const string SecretAccessKey = "YOUR_SECRET_ACCESS_KEY";


        /// <summary>
        /// The following message names are string keys, so sender and receiver must use the same
        /// constant.
        /// </summary>
        public const string MsgSectionImagePageLoadedMore = "MsgSectionImagePageLoadedMore";

        public const string MsgLogoutComplate = "MsgLogoutComplate";

        public const string MsgUserSectionChanged = "MsgUserSectionChanged";

        public const string MsgTTSPlayStateChanged = "MsgTTSPlayStateChanged";

    }
}
