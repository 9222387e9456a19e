/*
 * Wraps the Flurry analytics Api in static calls and defines the event names that the app reports.
 * StartSession opens a session under the app key from Constants. LogEvent, LogPageView and
 * LogError then report into that session. Callers pass one of the public string fields below to
 * LogEvent, so each field's value is the name that is recorded for that action.
 */
using FlurryWP8SDK;
using System;
using CydaLin.Cherry.Service;


namespace CydaLin.Cherry.Phone.Core
{
    public static class StatisticsContext
    {
        //事件记录类

        //启动记录流程开始
        public static void StartSession()
        {
            // The key comes from Constants; events are logged under the session opened here.
            Api.StartSession(Constants.Flurry_Api_Key);
        }

        /// <summary>
        /// eventName is passed through unchanged, so the string value is exactly what appears in
        /// the analytics reports.
        /// </summary>
        public static void LogEvent(string eventName)
        {
            Api.LogEvent(eventName);
        }

        public static void LogPageView()
        {
            // No page name is given, so only a page view count is recorded, not which page was
            // viewed.
            Api.LogPageView();
        }

        public static void LogError(Exception ex)
        {
            // The exception message becomes the error text and the exception itself is attached; a
            // null argument throws here before anything is sent.
            Api.LogError(ex.Message, ex);
        }

        //在详情页后退
        public static string EventDetailsOnBackPress = "DetailsOnBackPress";

        //在详情页双击后退
        public static string EventDetailsOnDoubleTapBack = "DetailsOnDoubleTapBack";

        //在详情页查看评论
        public static string EventDetailsOnViewComments = "DetailsOnViewComments";

        //在详情页提交评论
        public static string EventDetailsOnSubmitComments = "DetailsOnSubmitComments";

        //在详情页查看原图
        public static string EventDetailsOnViewRawPhoto = "DetailsOnViewRawPhoto";

        //在详情页收藏
        public static string EventDetailsOnFavorite = "DetailsOnFavorite";

        //在详情页夜晚模式
        public static string EventDetailsOnNightMode = "OtherOnNightMode";

        //在详情页分享邮件
        public static string EventDetailsOnEmailShare = "DetailsOnEmailShare";

        //在详情页分享短信
        public static string EventDetailsOnSmsShare = "DetailsOnSmsShare";

        //在详情页分享微博
        public static string EventDetailsOnSocialShare = "DetailsOnSocialShare";

        //在详情页分享外链
        public static string EventDetailsOnLinkShare = "DetailsOnLinkShare";

        //在详情页设置亮度
        public static string EventDetailsOnLuminanceSet = "DetailsOnLuminanceSet";

        //在详情页设置字体
        public static string EventDetailsOnFontSet = "DetailsOnFontSet";

        //首页点击栏目管理 
        public static string EventHomepageOnAddSections = "HomepageOnAddSections";

        //首页点击栏目收藏
        public static string EventHomeGotoFavorites = "HomeGotoFavorites";

        //首页点击设置
        public static string EventHomepageOnSettingClick = "HomepageOnSettingClick";

        //首页左右滑动切换模式
        public static string EventHomepageSectionModeSwitch = "HomepageSectionModeSwitch";

        //分类栏目页的管理
        public static string EventSectionPageOnCatalogueAdd = "SectionPageOnCatalogueAdd";

        //栏目列表更多
        public static string EventListPageGetMore = "ListPageGetMore";

        //在其他页 用户登录 
        public static string EventOtherOnUserLogin = "OtherOnUserLogin";

        //在其他页 离线下载
        public static string EventOtherOnOfflineDownload = "OtherOnOfflineDownload";

        //在其他页 应用评分
        public static string EventOtherOnRateForApp = "OtherOnRateForApp";

        //在其他页 搜索
        public static string EventOtherOnSearchClick = "OtherOnSearchClick";

        //在其他页 清除缓存
        public static string EventOtherOnCacheClear = "OtherOnCacheClear";
    }
}
