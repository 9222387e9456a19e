/*
 * Identifies a section by its ID, its type and a parent ID, serialized under the lowercase names
 * sectionid, sectiontype and parentid. SectionID and SectionType notify only when their value
 * changes, while ParentID notifies on every assignment, even of the same value.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class SectionIdentify : ModelBase<SectionIdentify>
    {
        /// <summary>
        /// Unlike Section's section_id and section_type, these keys have no underscore, so the two
        /// models do not read each other's JSON fields.
        /// </summary>
        private string sectionid;
        /// <summary>
        /// 输出栏目ID标识符
        /// </summary>
        [DataMember(Name = "sectionid")]
        public string SectionID
        {
            get { return sectionid; }
            set
            {
                if (sectionid != value)
                {
                    sectionid = value;
                    OnPropertyChanged(m => m.SectionID);
                }
            }
        }

        private string sectiontype;
        /// <summary>
        /// 输出栏目类型
        /// </summary>
        [DataMember(Name = "sectiontype")]
        public string SectionType
        {
            get { return sectiontype; }
            set
            {
                if (sectiontype != value)
                {
                    sectiontype = value;
                    OnPropertyChanged(m => m.SectionType);
                }
            }
        }

        private string parentid;
        /// <summary>
        /// 输出父运营帐号的id
        /// </summary>
        [DataMember(Name = "parentid")]
        public string ParentID
        {
            get { return parentid; }
            set
            {
                parentid = value;
                OnPropertyChanged(m => m.ParentID);
            }
        }
    }
}
