/*
 * Ad display request bundle whose required market name defaults to "WINDOWS".
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetShowAdsBundle : BundleBase
    {
        /// <summary>
        /// The BundleBase constructor has already run here, so the base fields are set before
        /// Marketname.
        /// </summary>
        public GetShowAdsBundle()
        {
            this.Marketname = "WINDOWS";
        }

        [Description("marketname", IsRequired = true)]
        public string Marketname
        {
            get;
            set;
        }
    }
}
