/*
 * Feedback submission bundle. Content is the only required field it adds to the base set; OS,
 * platform name, network and account name are optional.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class CreateFeedbackBundle : BundleBase
    {
        [Description("content", IsRequired = true)]
        public string Content
        {
            get;
            set;
        }

        [Description("os", IsRequired = false)]
        public string OS
        {
            get;
            set;
        }

        [Description("platname", IsRequired = false)]
        public string PlatName
        {
            get;
            set;
        }

        /// <summary>
        /// Because it is an int, Network holds 0 when never set, rather than null like the string
        /// fields.
        /// </summary>
        [Description("network", IsRequired = false)]
        public int Network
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
