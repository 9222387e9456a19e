/*
 * Username and password are both marked required, so Concat writes each key even when its value is
 * null.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class SectionLoginBundle : BundleBase
    {
        [Description("username", IsRequired = true)]
        public string Username { get; set; }

        [Description("password", IsRequired = true)]
        public string Password { get; set; }
    }
}
