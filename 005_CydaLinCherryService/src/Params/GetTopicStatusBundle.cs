/*
 * Topic status request bundle. Section ID and subtag are required; count, maxid, sinceid and the
 * content flag are optional.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetTopicStatusBundle : BundleBase
    {
        [Description("sectionid", IsRequired = true)]
        public string SectionID
        {
            get;
            set;
        }

        [Description("subtag", IsRequired = true)]
        public string SubTag
        {
            get;
            set;
        }

        /// <summary>
        /// Count is an int and so defaults to 0, while MaxID, SinceID and IsShowContent are strings
        /// that stay null until set.
        /// </summary>
        [Description("count", IsRequired = false)]
        public int Count
        {
            get;
            set;
        }

        [Description("maxid", IsRequired = false)]
        public string MaxID
        {
            get;
            set;
        }

        [Description("sinceid", IsRequired = false)]
        public string SinceID
        {
            get;
            set;
        }

        /// <summary>
        /// This is a string here, whereas GetFavoritesBundle types the same key as an int.
        /// </summary>
        [Description("isShowContent", IsRequired = false)]
        public string IsShowContent
        {
            get;
            set;
        }
    }
}
