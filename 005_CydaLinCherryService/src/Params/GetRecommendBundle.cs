/*
 * Recommendation request bundle that adds one optional account name to the inherited fields.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetRecommendBundle:BundleBase
    {
        [Description("cydalinaccount", IsRequired = false)]
        public string CydaLinAccount
        {
            get;
            set;
        }
    }
}
