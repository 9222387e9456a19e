/*
 * Gathers parameters for reporting collected behaviour together with account and device details.
 * Every field is marked optional.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class BehaviorCollectBundle:BundleBase
    {

        [Description("cydalinaccount", IsRequired = false)]
        public string CydaLinAccount
        {
            get;
            set;
        }
        [Description("sysversion", IsRequired = false)]
        public string SysVersion
        {
            get;
            set;
        }
        [Description("devicemodel", IsRequired = false)]
        public string DeviceModel
        {
            get;
            set;
        }
        /// <summary>
        /// The behaviour list is held as one string rather than a collection.
        /// </summary>
        [Description("behaviorlist", IsRequired = false)]
        public string BehaviorList
        {
            get;
            set;
        }
    }
}
