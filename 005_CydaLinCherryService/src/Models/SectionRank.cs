/*
 * Bindable model of section rankings: a section version string plus two section collections under
 * JSON keys "top" and "news".
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;
using System.Collections.ObjectModel;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class SectionRank : ModelBase<SectionRank>
    {
        private string sectionVersion;
        [DataMember(Name="sectionversion")]
        public string SectionVersion
        {
            get { return sectionVersion; }
            set
            {
                // String comparison is by value, so reassigning an equal version raises no
                // notification.
                if (sectionVersion != value)
                {
                    sectionVersion = value;
                    OnPropertyChanged(m => m.SectionVersion);
                }
            }
        }

        private ObservableCollection<Section> top;
        [DataMember(Name="top")]
        public ObservableCollection<Section> Top
        {
            get { return top; }
            set
            {
                // Top and News notify on every assignment, so assigning the same instance again
                // still signals a change. Edits inside a collection are reported by
                // ObservableCollection itself.
                top = value;
                OnPropertyChanged(m => m.Top);
            }
        }

        private ObservableCollection<Section> news;
        [DataMember(Name="news")]
        public ObservableCollection<Section> News
        {
            get { return news; }
            set
            {
                news = value;
                OnPropertyChanged(m => m.News);
            }
        }
    }
}
