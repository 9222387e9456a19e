/*
 * Status detail request bundle with a required status ID, section ID and section type, plus an
 * optional account name.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetStatusDetailBundle:BundleBase
    {
        /// <summary>
        /// The key here is "statusid", without an underscore, unlike the "status_id" key in
        /// GetCommentBundle and StatusIdentify.
        /// </summary>
        [Description("statusid", IsRequired = true)]
        public string StatusID
        {
            get;
            set;
        }

        [Description("sectionid", IsRequired = true)]
        public string SectionId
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

        [Description("cydalinaccount", IsRequired = false)]
        public string CydaLinAccount
        {
            get;
            set;
        }
    }
}
