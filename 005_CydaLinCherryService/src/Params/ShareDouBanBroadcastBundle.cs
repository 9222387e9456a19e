/*
 * Holds the parameters for posting a broadcast to Douban: a secret, the status text and a picture
 * address. All three are marked required, and none has a default, so each stays null until
 * assigned.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class ShareDouBanBroadcastBundle : BundleBase
    {
        [Description("secret", IsRequired = true)]
        public string Secret
        {
            get;
            set;
        }
        [Description("status", IsRequired = true)]
        public string Status
        {
            get;
            set;
        }
        [Description("picurl", IsRequired = true)]
        public string Picurl
        {
            get;
            set;
        }

    }
}
