/*
 * Parameters for a status request: count, sectionid, sectiontype and isShowContent are written
 * even when null, while maxid, sinceid, cydalinaccount and userid appear only when set.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class StatusGetBundle : BundleBase
    {
        /// <summary>
        /// Leaving MaxID or SinceID null drops the key entirely rather than sending an empty value.
        /// </summary>
        [Description("maxid", IsRequired = false)]
        public string MaxID { get; set; }

        [Description("sinceid", IsRequired = false)]
        public string SinceID { get; set; }

        [Description("count", IsRequired = true)]
        public string Count { get; set; }

        [Description("cydalinaccount", IsRequired = false)]
        public string CydaLinAccount { get; set; }

        [Description("sectionid", IsRequired = true)]
        public string SectionID { get; set; }

        [Description("sectiontype", IsRequired = true)]
        public string SectionType { get; set; }

        [Description("isShowContent", IsRequired = true)]
        public string IsShowContent { get; set; }

        [Description("userid", IsRequired = false)]
        public string UserID { get; set; }
    }
}
