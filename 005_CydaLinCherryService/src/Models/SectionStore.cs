/*
 * Bindable model of one stored section, read from JSON: its ID, title, type and image. It also
 * exposes a derived SectionIdentity that combines type and ID.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class SectionStore : ModelBase<SectionStore>
    {
        private string section_id;
        [DataMember(Name="section_id")]
        public string SectionID
        {
            get { return section_id; }
            set
            {
                if (section_id != value)
                {
                    section_id = value;
                    OnPropertyChanged(m => m.SectionID);
                }
            }
        }

        private string title;
        [DataMember(Name="title")]
        public string Title
        {
            get { return title; }
            set
            {
                if (title != value)
                {
                    title = value;
                    OnPropertyChanged(m => m.Title);
                }
            }
        }

        private string section_type;
        [DataMember(Name="section_type")]
        public string SectionType
        {
            get { return section_type; }
            set
            {
                if (section_type != value)
                {
                    section_type = value;
                    OnPropertyChanged(m => m.SectionType);
                }
            }
        }

        private string img;
        [DataMember(Name="img")]
        public string Img
        {
            get { return img; }
            set
            {
                // Img is the only setter here without an equality check, so it notifies on every
                // assignment.
                img = value;
                OnPropertyChanged(m => m.Img);
            }
        }

        /// <summary>
        /// Computed on each read and not a DataMember, so it is not serialized and raises no
        /// notification when SectionType or SectionID changes. Example: type "2" and ID "15" give
        /// "2_15". A null part becomes empty, so a null type with ID "15" gives "_15".
        /// </summary>
        public string SectionIdentity
        {
            get
            {
                return this.SectionType + "_" + this.SectionID;
            }
        }
    }
}
