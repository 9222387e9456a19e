/*
 * Holds social login parameters. Secretkey and sectiontype are marked required, but secret is
 * optional.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class SocialLoginBundle:BundleBase
    {
        /// <summary>
        /// Secret may stay null, while SecretKey is flagged as required.
        /// </summary>
        [Description("secret", IsRequired = false)]
        public string Secret
        {
             get;
             set;
        }
        [Description("secretkey",IsRequired=true)]
        public string SecretKey 
        {
             get;
             set;
        }
        [Description("sectiontype", IsRequired = true)]
        public string SectionType
        {
            get;
            set;
        }
        
    }
}
