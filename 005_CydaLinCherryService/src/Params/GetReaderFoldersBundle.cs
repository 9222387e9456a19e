using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    /// <summary>
    /// IsCydaLin has no Description, so it is not sent under any request field name.
    /// </summary>
    public class GetReaderFoldersBundle : BundleBase
    {
        public bool IsCydaLin
        {
            get;
            set;
        }
        [Description("secret", IsRequired = false)]
        public string Secret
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
