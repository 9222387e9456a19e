/*
 * Holds parameters for fetching the followers of a section. Sectionid and sectiontype are
 * required, while userid, pi and count are optional.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetFollowerBundle:BundleBase
    {
        [Description("sectionid", IsRequired = true)]
        public string SectionID
        {
            get;
            set;
        }
        [Description("sectiontype", IsRequired = true)]
        public string SectionType
        {
            get;
            set;
        }
        [Description("userid", IsRequired = false)]
        public string UserID
        {
            get;
            set;
        }
        [Description("pi", IsRequired = false)]
        public string PI
        {
            get;
            set;
        }
        /// <summary>
        /// Count is a string, so this type enforces no numeric range or default.
        /// </summary>
        [Description("count", IsRequired = false)]
        public string Count
        {
            get;
            set;
        }
    }
}
