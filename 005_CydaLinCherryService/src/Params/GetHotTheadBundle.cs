/*
 * Hot thread request bundle that adds only an optional account name to the base fields.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetHotTheadBundle : BundleBase
    {
        [Description("cydalinaccount", IsRequired = false)]
        public string CydaLinAccount
        {
            get;
            set;
        }
    }
}
