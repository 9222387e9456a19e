/*
 * Holds the single required section id for a topic detail request.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetTopicDetailBundle:BundleBase
    {
        /// <summary>
        /// This field is storage separate from SectionID and carries no Description attribute.
        /// </summary>
        public string sectionid;
        [Description("sectionid",IsRequired=true)]
        public string SectionID
        {
            get;
            set;
        }
    }
}
