/*
 * Keyword, sectionid, type, pi and count are all marked required, so each key is written even when
 * its value is null.
 */
using System;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class UserDefinedBundle : BundleBase
    {
        [Description("keyword", IsRequired = true)]
        public string Keyword { get; set; }

        [Description("sectionid", IsRequired = true)]
        public string SectionID { get; set; }

        /// <summary>
        /// 类型 ("1" 订阅源， "2" 微博上某个人的微博)
        /// </summary>
        [Description("type", IsRequired = true)]
        public string Type { get; set; }

        /// <summary>
        /// Page goes out under the key pi; as an int it is never null, so an unset Page is sent as
        /// pi=0, and an unset Count as count=0.
        /// </summary>
        [Description("pi", IsRequired = true)]
        public int Page { get; set; }

        [Description("count", IsRequired = true)]
        public int Count { get; set; }
    }
}
