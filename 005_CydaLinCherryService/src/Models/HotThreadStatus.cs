/*
 * Bindable model for a hot thread, read from JSON keys title, description, img and time. Each
 * setter raises change notification through ModelBase.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    /// <summary>
    /// With DataContract, only members marked DataMember take part in serialization.
    /// </summary>
    [DataContract]
    public class HotThreadStatus : ModelBase<HotThreadStatus>
    {
        private string title;
        [DataMember(Name = "title")]
        public string Title
        {
            get { return title; }
            set
            {
                // Only Title compares before notifying, so assigning the same title twice notifies
                // once. The other three setters notify on every assignment, even an unchanged one.
                if (title != value)
                {
                    title = value;
                    OnPropertyChanged(m => m.Title);
                }
            }
        }

        private string description;
        [DataMember(Name = "description")]
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                OnPropertyChanged(m => m.Description);
            }
        }

        private string img;
        [DataMember(Name="img")]
        public string Img
        {
            get { return img; }
            set
            {
                img = value;
                OnPropertyChanged(m => m.Img);
            }
        }

        private string time;
        [DataMember(Name="time")]
        public string Time
        {
            get { return time; }
            set
            {
                time = value;
                OnPropertyChanged(m => m.Time);
            }
        }
    }
}
