/*
 * Holds parameters for fetching the accounts a section user follows. Sectionid and sectiontype are
 * marked required, and userid, pi and count are optional.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetFollowingBundle : BundleBase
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
        /// Because Count is declared as a string, nothing here checks that it is a number.
        /// </summary>
        [Description("count", IsRequired = false)]
        public string Count
        {
            get;
            set;
        }
       
    }
}
