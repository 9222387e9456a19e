/*
 * A single required isfirstlogon flag; being a bool, it is formatted as True or False.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class SectionPublicBundle : BundleBase
    {
        [Description("isfirstlogon", IsRequired = true)]
        public bool IsFirstLogon { get; set; }
    }
}
