/*
 * Collects request parameters for adding a section. Each property is tagged by a Description
 * attribute with a lowercase field name and an IsRequired flag.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class AddSectionBundle:BundleBase
    {
        /// <summary>
        /// Only sectiontype and sectionid are marked required. The account, secret, key, username
        /// and password fields are optional, so any combination of them may be left null.
        /// </summary>
        [Description("sectiontype",IsRequired=true)]
        public string SectionType
        {
            get;
            set;
        }
        [Description("sectionid", IsRequired = true)]
        public string SectionID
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
        [Description("secret", IsRequired = false)]
        public string Secret
        {
            get;
            set;
        }
        [Description("secretkey", IsRequired = false)]
        public string SecretKey
        {
            get;
            set;
        }
        [Description("username", IsRequired = false)]
        public string UserName
        {
            get;
            set;
        }
        [Description("password", IsRequired = false)]
        public string Password
        {
            get;
            set;
        }
      
    }
}
