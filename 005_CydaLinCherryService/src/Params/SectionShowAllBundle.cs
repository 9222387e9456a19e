/*
 * Holds an optional sectionversion, which Concat writes only when it is not null.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class SectionShowAllBundle :BundleBase
    {
        [Description("sectionversion",IsRequired=false)]
        public string SectionVersion { get; set; }
    }
}
