/*
 * Holds the parameters for saving a note to Youdao Note: a secret, a title, the content and a url.
 * Each is marked required, so a request built from this type needs all four set. Nothing here
 * checks the content length or the url format.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class ShareYouDaoNoteBundle:BundleBase
    {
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
