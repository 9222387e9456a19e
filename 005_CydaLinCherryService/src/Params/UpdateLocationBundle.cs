/*
 * Ids is sent as idlist and is written even when null; cydalinaccount is added only when set.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class UpdateLocationBundle : BundleBase
    {
        [Description("idlist", IsRequired = true)]
        public string Ids { get; set; }

        [Description("cydalinaccount", IsRequired = false)]
        public string CydaLinAccount { get; set; }
    }
}
