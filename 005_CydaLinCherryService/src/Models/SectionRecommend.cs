/*
 * Bindable model carrying a section version and two section collections, read from JSON keys
 * "data" and "recommend".
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;
using System.Collections.ObjectModel;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class SectionRecommend : ModelBase<SectionRecommend>
    {
        private string sectionVersion;
        [DataMember(Name="sectionversion")]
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
                // This compares references, because ObservableCollection does not overload
                // equality. A new collection with identical items still notifies; only the same
                // instance is skipped.
                if (data != value)
                {
                    data = value;
                    OnPropertyChanged(m => m.Data);
                }
            }
        }
        private ObservableCollection<Section> recommend;
        [DataMember(Name = "recommend")]
        public ObservableCollection<Section> Recommend
        {
            get { return recommend; }
            set
            {
                // Unlike Data, Recommend notifies even when the same instance is assigned again.
                recommend = value;
                OnPropertyChanged(m => m.Recommend);
            }
        }
    }
}
