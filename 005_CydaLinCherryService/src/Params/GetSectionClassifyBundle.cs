/*
 * Section classification request bundle adding an optional section version and account name, the
 * same two keys GetSectionRankBundle declares.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetSectionClassifyBundle : BundleBase
    {
        [Description("sectionversion", IsRequired = false)]
        public string SectionVersion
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
