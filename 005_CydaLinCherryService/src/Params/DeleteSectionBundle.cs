/*
 * Declares sectionid, which Concat writes even when null, and cydalinaccount, which Concat writes
 * only when set.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class DeleteSectionBundle : BundleBase
    {
        /// <summary>
        /// 订阅源ID,如果是微薄"clientId:xxxxxx"
        /// </summary>
        [Description("sectionid", IsRequired = true)]
        public string SectionID { get; set; }

        [Description("cydalinaccount", IsRequired = false)]
        public string CydaLinAccount { get; set; }
    }
}
