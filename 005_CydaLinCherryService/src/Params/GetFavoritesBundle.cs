/*
 * Favorites request bundle. Account name, section ID, section type and count are required; the
 * content flag, maxid and sinceid are optional.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetFavoritesBundle:BundleBase
    {
        [Description("cydalinaccount", IsRequired = true)]
        public string CydaLinAccount
        {
            get;
            set;
        }

        [Description("sectionid", IsRequired = true)]
        public string SectionID
        {
            get;
            set;
        }

        [Description("sectiontype", IsRequired = true)]
        public string SectionType
        {
            get;
            set;
        }

        /// <summary>
        /// 每次返回的结果数
        /// </summary>
        [Description("count", IsRequired = true)]
        public int Count
        {
            get;
            set;
        }

        /// <summary>
        /// This is an int here, whereas GetTopicStatusBundle declares the same isShowContent key as
        /// a string.
        /// </summary>
        [Description("isShowContent", IsRequired = false)]
        public int IsShowContent
        {
            get;
            set;
        }

        /// <summary>
        /// MaxID and SinceID are strings, so either stays null when the caller leaves it unset.
        /// </summary>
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
    }
}
