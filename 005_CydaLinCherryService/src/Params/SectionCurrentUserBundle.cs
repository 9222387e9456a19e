/*
 * Carries one optional cydalinaccount parameter, which Concat leaves out when it is null.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class SectionCurrentUserBundle : BundleBase
    {
        [Description("cydalinaccount", IsRequired = false)]
        public string CydaLinAccount { get; set; }
    }
}
