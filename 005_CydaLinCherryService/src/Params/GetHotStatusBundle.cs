/*
 * Holds parameters for fetching hot statuses: an account, a count, maxid and sinceid bounds, and
 * an isShowContent flag. None of them is marked required.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetHotStatusBundle : BundleBase
    {
        [Description("cydalinaccount", IsRequired = false)]
        public string CydaLinAccount
        {
            get;
            set;
        }
        [Description("count", IsRequired = false)]
        public string Count
        {
            get;
            set;
        }
        [Description("maxid", IsRequired =false)]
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
        /// <summary>
        /// IsShowContent is a string, and its field name keeps camel case, unlike the other
        /// lowercase names.
        /// </summary>
        [Description("isShowContent", IsRequired = false)]
        public string IsShowContent
        {
            get;
            set;
        }
  
    }
}
