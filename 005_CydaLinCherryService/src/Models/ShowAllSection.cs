/*
 * Bindable model holding a section version and the full section list under JSON key "data". Both
 * setters skip notification when nothing changed.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;
using System.Collections.ObjectModel;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class ShowAllSection : ModelBase<ShowAllSection>
    {
        private string sectionVersion;
        [DataMember(Name = "sectionversion")]
        public string SectionVersion
        {
            get { return sectionVersion; }
            set
            {
                if (sectionVersion != value)
                {
                    sectionVersion = value;
                    OnPropertyChanged(m => m.SectionVersion);
                }
            }
        }

        private ObservableCollection<Section> data;
        [DataMember(Name="data")]
        public ObservableCollection<Section> Data
        {
            get { return data; }
            set
            {
                // Reference comparison: assigning a different collection with the same contents
                // still notifies, while reassigning null over null is skipped.
                if (data != value)
                {
                    data = value;
                    OnPropertyChanged(m => m.Data);
                }
            }
        }
    }
}
