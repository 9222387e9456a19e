/*
 * Declares the same two required keys as SectionLoginBundle, username and password, written even
 * when null.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class UserLoginBundle : BundleBase
    {
        [Description("username", IsRequired = true)]
        public string UserName { get; set; }

        [Description("password", IsRequired = true)]
        public string Password { get; set; }
    }
}
