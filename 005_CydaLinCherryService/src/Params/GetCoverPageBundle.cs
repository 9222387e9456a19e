/*
 * Cover page request bundle adding an optional count, held as a string, and an optional account
 * name to the base fields.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetCoverPageBundle : BundleBase
    {
        [Description("count", IsRequired = false)]
        public string Count
        {
            get;
            set;
        }

        [Description("cydalinaccount", IsRequired = false)]
        public string CydaLinAccount
        {
            get;
            set;
        }
    }
}
