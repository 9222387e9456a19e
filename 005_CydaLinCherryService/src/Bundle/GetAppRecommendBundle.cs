/*
 * Request bundle that adds two optional string fields, keyed "pi" and "count", to the common
 * fields inherited from BundleBase.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Bundle
{
    public class GetAppRecommendBundle : BundleBase
    {
        [Description("pi", IsRequired = false)]
        public string PI
        {
            get;
            set;
        }

        [Description("count", IsRequired = false)]
        public string Count
        {
            get;
            set;
        }
    }
}
