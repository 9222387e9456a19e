/*
 * Comment request bundle that identifies a status by status ID, section ID and section type, with
 * optional Next and Count values.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetCommentBundle:BundleBase
    {
        [Description("status_id", IsRequired = true)]
        public string StatusID
        {
            get;
            set;
        }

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

        [Description("next", IsRequired = false)]
        public string Next
        {
            get;
            set;
        }

        /// <summary>
        /// Count is an int, so it is 0 when the caller leaves it unset, whereas Next stays null.
        /// </summary>
        [Description("count", IsRequired = false)]
        public int Count
        {
            get;
            set;
        }
    }
}
