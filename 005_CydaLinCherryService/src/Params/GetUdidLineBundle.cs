/*
 * Concat writes count and isShowContent even when null, and cydalinaccount only when set; both
 * required values are strings passed through as given.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetUdidLineBundle : BundleBase
    {
        [Description("count", IsRequired = true)]
        public string Count { get; set; }

        [Description("cydalinaccount", IsRequired = false)]
        public string CydaLinAccount { get; set; }

        [Description("isShowContent", IsRequired = true)]
        public string IsShowContent { get; set; }
    }
}
