/*
 * Carries a section version string and a collection of SectionLite entries as a data contract
 * under the keys "sectionversion" and "data". Both setters store the value and notify only when
 * the new value differs.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class SyncSection : ModelBase<SyncSection>
    {
        #region Properties
        private string sectionVersion;

        [DataMember(Name = "sectionversion")]
        public string SectionVersion
        {
            get { return sectionVersion; }
            set { if (sectionVersion != value) { sectionVersion = value; OnPropertyChanged(m => m.SectionVersion); } }
        }

        private ObservableCollection<SectionLite> data;

        [DataMember(Name = "data")]
        public ObservableCollection<SectionLite> Data
        {
            get { return data; }
            // Only replacing the collection reference is reported here. Items added to or removed
            // from the collection go through the ObservableCollection's own change events.
            set { if (data != value) { data = value; OnPropertyChanged(m => m.Data); } }
        }

        #endregion

    }


}
