/*
 * Email, nickname and password fields, plus time and securitykey; the constructor fixes the last
 * two once, and they are not recomputed when other fields change later.
 */
using System;
using CydaLin.Cherry.Framework.Common;
using CydaLin.Cherry.Framework.Utils;

namespace CydaLin.Cherry.Service.Params
{
    public class UserRegisterBundle : BundleBase
    {
        public UserRegisterBundle()
        {
            // Gives whole seconds since the Unix epoch: ticks are 100 ns, so 15,000,000,000 ticks
            // divided by 10,000,000 gives "1500", with any fraction truncated.
            Time = ((DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1).Ticks) / 10000000).ToString();

            // Runs before UDID is URL-encoded, so the hash covers the raw UDID, and it needs Time
            // already set; the inherited UDID, Key, DeviceType and Version are read after the base
            // constructor has run.
            SecretKey = HashProivder.Md5(UDID + Key + Time + DeviceType + Version + "<api-secret-key>");
            UDID = HttpUtility.UrlEncode(UDID);
        }

        [Description("email",IsRequired=true)]
        public string Email { get; set; }

        [Description("nickname",IsRequired=true)]
        public string NickName { get; set; }

        [Description("password",IsRequired=true)]
        public string Password { get; set; }

        [Description("time", IsRequired = true)]
        public string Time { get; set; }

        [Description("securitykey", IsRequired = true)]
        public string SecretKey { get; set; }
    }
}
