/*
 * Note-sharing request bundle carrying a required secret, title, content and URL on top of the
 * base fields.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class ShareEvernoteBundle : BundleBase
    {
        /// <summary>
        /// IsGlobal is the only property here without a Description attribute, and it defaults to
        /// false until set.
        /// </summary>
        public bool IsGlobal
        {
            get;
            set;
        }

        [Description("secret", IsRequired = true)]
        public string Secret
        {
            get;
            set;
        }

        [Description("title", IsRequired = true)]
        public string Title
        {
            get;
            set;
        }

        [Description("content", IsRequired = true)]
        public string Content
        {
            get;
            set;
        }

        [Description("url", IsRequired = true)]
        public string Url
        {
            get;
            set;
        }
    }
}
