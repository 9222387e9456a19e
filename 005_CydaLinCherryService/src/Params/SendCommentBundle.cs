/*
 * Declares status_id, status, cydalinaccount, sectionid and sectiontype, written even when null,
 * and mediaid and objuid, written only when set; these are the keys of GetCommentsBundle plus
 * status.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class SendCommentBundle : BundleBase
    {
        [Description("status_id", IsRequired = true)]
        public string StatusID { get; set; }

        [Description("status", IsRequired = true)]
        public string Status { get; set; }

        [Description("cydalinaccount", IsRequired = true)]
        public string CydaLinAccount { get; set; }

        [Description("sectionid", IsRequired = true)]
        public string SectionID { get; set; }

        [Description("sectiontype", IsRequired = true)]
        public string SectionType { get; set; }

        [Description("mediaid", IsRequired = false)]
        public string MediaID { get; set; }

        /// <summary>
        /// OwnerID goes out as objuid; the wire key is the attribute Name, not the property name.
        /// </summary>
        [Description("objuid", IsRequired = false)]
        public string OwnerID { get; set; }
    }
}
