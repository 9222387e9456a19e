/*
 * Holds the optional count and the maxid and sinceid bounds for listing topics.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetTopicListBundle:BundleBase
    {
        /// <summary>
        /// Count is an int, so when it is never set it reads 0 rather than null.
        /// </summary>
        [Description("count",IsRequired=false)]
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
    }
}
