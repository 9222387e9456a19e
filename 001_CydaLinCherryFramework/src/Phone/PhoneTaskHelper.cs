/*
 * Each method builds one system launcher, fills it from its arguments and shows it at once;
 * nothing comes back to the caller.
 */
using System;
using Microsoft.Phone.Tasks;

namespace CydaLin.Cherry.Framework.Phone
{
    /// <summary>
    /// 启动器：浏览器、商店评分与详情、邮件。
    /// </summary>
    public static class PhoneTaskHelper
    {
        public static void ShowWebBrowserTask(string url)
        {
            // url must be absolute: a relative string makes the Uri constructor throw before
            // anything is shown.
            new WebBrowserTask { Uri = new Uri(url, UriKind.Absolute) }.Show();
        }

        public static void ShowMarketplaceReviewTask()
        {
            new MarketplaceReviewTask().Show();
        }

        public static void ShowMarketplaceDetailTask(string contentIdentifier)
        {
            new MarketplaceDetailTask { ContentIdentifier = contentIdentifier }.Show();
        }

        public static void ShowEmailTask(string subject, string body, string to)
        {
            new EmailComposeTask { Subject = subject, Body = body, To = to }.Show();
        }
    }
}
