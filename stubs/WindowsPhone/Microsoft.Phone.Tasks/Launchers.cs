// Stands in for the phone platform launchers Microsoft.Phone.Tasks.EmailComposeTask, WebBrowserTask, MarketplaceReviewTask and MarketplaceDetailTask: Show() records in TaskLog.
using System;

namespace Microsoft.Phone.Tasks
{
    public sealed class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }

        /// <summary>
        /// Shows no UI in this stub and only records a line, where the phone opens its email
        /// composer.
        /// </summary>
        public void Show()
        {
            TaskLog.Record("EmailComposeTask: To=" + To + ", Subject=" + Subject + ", Body=" + Body);
        }
    }

    public sealed class WebBrowserTask
    {
        public Uri Uri { get; set; }

        public void Show()
        {
            TaskLog.Record("WebBrowserTask: Uri=" + Uri);
        }
    }

    public sealed class MarketplaceReviewTask
    {
        public void Show()
        {
            TaskLog.Record("MarketplaceReviewTask");
        }
    }

    public sealed class MarketplaceDetailTask
    {
        public string ContentIdentifier { get; set; }

        public void Show()
        {
            TaskLog.Record("MarketplaceDetailTask: ContentIdentifier=" + ContentIdentifier);
        }
    }
}
