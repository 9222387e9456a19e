/*
 * Common base for request bundles. The constructor fills the four required fields from constants
 * and the device ID. ToString hands the whole object to BundleUtils.Concat with "=" and "&" as
 * separators.
 */
using System;
using System.Linq;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service
{
    public abstract class BundleBase
    {
        /// <summary>
        /// This runs before any derived constructor body, so subclasses see these defaults and can
        /// overwrite them. The device ID is read again on every construction.
        /// </summary>
        public BundleBase()
        {
            this.DeviceType = Constants.Api_DeviceType;
            this.Key = Constants.Api_Key;
            this.Version = Constants.Api_Version;
            this.UDID = PhoneInfoHelper.GetDeviceID();
        }

        [Description("udid", IsRequired = true)]
        public string UDID
        {
            get;
            set;
        }

        [Description("devicetype", IsRequired = true)]
        public string DeviceType
        {
            get;
            set;
        }

        [Description("key", IsRequired = true)]
        public string Key
        {
            get;
            set;
        }

        [Description("version", IsRequired = true)]
        public string Version
        {
            get;
            set;
        }

        /// <summary>
        /// GetSectionRankHttpTask returns this string as its request parameter.
        /// </summary>
        public override string ToString()
        {
            return BundleUtils.Concat(this, "=", "&");
        }
    }
}
