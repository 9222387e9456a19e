/*
 * Feedback list request bundle whose four added fields are all optional strings: count, maxid,
 * sinceid and account name.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetFeedbackBundle : BundleBase
    {
        /// <summary>
        /// Count is a string here, unlike the int Count of GetCommentBundle, so an unset value is
        /// null rather than 0.
        /// </summary>
        [Description("count", IsRequired = false)]
        public string Count
        {
            get;
            set;
        }

        [Description("maxid", IsRequired = false)]
        public string MaxID
        {
            get;
            set;
        }

        [Description("sinceid", IsRequired = false)]
        public string SinceID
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
