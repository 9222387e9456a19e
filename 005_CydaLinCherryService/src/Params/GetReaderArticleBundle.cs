/*
 * Holds parameters for fetching articles from a reader section. Sectionid, sectiontype and
 * isShowContent are marked required, while the folder, flag, paging and count fields are optional.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class GetReaderArticleBundle : BundleBase
    {
        [Description("sectionid", IsRequired = true)]
        public string SectionID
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
        [Description("folderid", IsRequired = false)]
        public string FolderID
        {
            get;
            set;
        }
        [Description("flag", IsRequired = false)]
        public string Flag
        {
            get;
            set;
        }
        /// <summary>
        /// SinceID, MaxID, Timestamp and Continue are independent optional strings. This type
        /// applies no rule linking them, so any mix of them may be set together.
        /// </summary>
        [Description("sinceid", IsRequired = false)]
        public string SinceID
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
        [Description("timestamp", IsRequired = false)]
        public string Timestamp
        {
            get;
            set;
        }
        /// <summary>
        /// The property name Continue differs in case from the C# keyword continue, which is why it
        /// compiles. Its field name stays lowercase.
        /// </summary>
        [Description("continue", IsRequired = false)]
        public string Continue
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
        [Description("isShowContent", IsRequired = true)]
        public string IsShowContent
        {
            get;
            set;
        }
       
    }
}
