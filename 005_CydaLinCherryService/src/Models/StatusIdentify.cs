/*
 * Bindable model that names one status by status ID, section ID and section type, plus a time
 * string. Every setter notifies only when the new value differs.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class StatusIdentify:ModelBase<StatusIdentify>
    {
        private string statusID;
        /// <summary>
        /// The keys status_id, sectionid and sectiontype are the same keys GetCommentBundle
        /// declares for its StatusID, SectionID and SectionType.
        /// </summary>
        [DataMember(Name="status_id")]
        public string StatusID
        {
            get { return statusID; }
            set
            {
                // String != compares by value, so setting "100" over an existing "100" changes
                // nothing and raises nothing.
                if (statusID != value)
                {
                    statusID = value;
                    OnPropertyChanged(m => m.StatusID);
                }
            }
        }

        private string sectionID;
        [DataMember(Name="sectionid")]
        public string SectionID
        {
            get { return sectionID; }
            set
            {
                if (sectionID != value)
                {
                    sectionID = value;
                    OnPropertyChanged(m => m.SectionID);
                }
            }
        }

        private string sectionType;
        [DataMember(Name="sectiontype")]
        public string SectionType
        {
            get { return sectionType; }
            set
            {
                if (sectionType != value)
                {
                    sectionType = value;
                    OnPropertyChanged(m => m.SectionType);
                }
            }
        }
        private string time;
        [DataMember(Name="time")]
        public string Time
        {
            get { return time; }
            set
            {
                if (time != value)
                {
                    time = value;
                    OnPropertyChanged(m => m.Time);
                }
            }
        }
    }
}
