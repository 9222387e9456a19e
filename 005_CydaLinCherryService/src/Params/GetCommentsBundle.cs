/*
 * Declares status_id, cydalinaccount, sectionid and sectiontype, which Concat writes even when
 * null, and mediaid and objuid, which are written only when they hold a value.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetCommentsBundle : BundleBase
    {
        [Description("status_id", IsRequired = true)]
        public string StatusID { get; set; }

        /// <summary>
        /// Required, so a null value is still sent, as "cydalinaccount=".
        /// </summary>
        [Description("cydalinaccount", IsRequired = true)]
        public string CydaLinAccount { get; set; }

        [Description("sectionid", IsRequired = true)]
        public string SectionID { get; set; }

        [Description("sectiontype", IsRequired = true)]
        public string SectionType { get; set; }

        [Description("mediaid", IsRequired = false)]
        public string MediaID { get; set; }

        /// <summary>
        /// The C# name OwnerID goes out under the key objuid, because Concat reads only the
        /// attribute's Name; renaming the property leaves the key unchanged.
        /// </summary>
        [Description("objuid", IsRequired = false)]
        public string OwnerID { get; set; }
    }
}
