/*
 * Declares status, sectionid and sectiontype, written even when null, and cydalinaccount, idlist
 * and picurl, written only when set.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class SocialShareBundle : BundleBase
    {
        [Description("status", IsRequired = true)]
        public string Status { get; set; }

        [Description("cydalinaccount", IsRequired = false)]
        public string CydaLinAccount { get; set; }

        [Description("sectionid", IsRequired = true)]
        public string SectionID { get; set; }

        [Description("sectiontype", IsRequired = true)]
        public string SectionType { get; set; }

        /// <summary>
        /// SectionIDs is sent under the key idlist, the same key SyncSectionBundle and
        /// UpdateLocationBundle use.
        /// </summary>
        [Description("idlist", IsRequired = false)]
        public string SectionIDs { get; set; }

        [Description("picurl", IsRequired = false)]
        public string PicUrl { get; set; }
    }
}
