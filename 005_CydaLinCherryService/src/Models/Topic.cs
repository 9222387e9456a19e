/*
 * Holds one topic as a data-contract model whose properties map onto lowercase and snake_case wire
 * names such as section_id and topic_tags. Each setter stores into a public backing field and then
 * reports the change through ModelBase's OnPropertyChanged. The property is named by a lambda, so
 * the compiler checks the name. These setters do not compare old and new values, so every
 * assignment raises a notification, even when the value is unchanged.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class Topic : ModelBase<Topic>
    {
        [DataMember(Name = "section_id")]
        public string SectionID
        {
            get { return section_id; }
            set
            {
                section_id = value;
                OnPropertyChanged(m => m.SectionID);
            }
        }
        /// <summary>
        /// The backing fields are public but carry no DataMember attribute, and under data-contract
        /// rules only the attributed properties are serialized. A data-contract serializer
        /// therefore fills these fields through the setters, and each value it fills raises a
        /// change notification.
        /// </summary>
        public string section_id;

        [DataMember(Name = "section_type")]
        public string SectionType
        {
            get { return section_type; }
            set
            {
                section_type = value;
                OnPropertyChanged(m => m.SectionType);
            }
        }
        public string section_type;

        /// <summary>
        /// TopicTags stays null until something assigns it, since nothing here creates the list.
        /// Replacing the list raises a notification, but adding or removing items does not, because
        /// only the setter reports changes.
        /// </summary>
        [DataMember(Name = "topic_tags")]
        public List<TopicTag> TopicTags
        {
            get { return topic_tags; }
            set
            {
                topic_tags = value;
                OnPropertyChanged(m => m.TopicTags);
            }
        }
        public List<TopicTag> topic_tags;
        [DataMember(Name = "title")]
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged(m => m.Title);
            }
        }
        public string title;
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
        public string description;
        [DataMember(Name = "avatar")]
        public string Avatar
        {
            get { return avatar; }
            set
            {
                avatar = value;
                OnPropertyChanged(m => m.Avatar);
            }
        }
        public string avatar;
        [DataMember(Name = "img")]
        public string Img
        {
            get { return img; }
            set
            {
                img = value;
                OnPropertyChanged(m => m.Img);
            }
        }
        public string img;
        [DataMember(Name = "time")]
        public string Time{
            get { return time; }
            set
            {
                time = value;
                OnPropertyChanged(m => m.Time);
            }
        }
        public string time;
   
        [DataMember(Name = "source")]
       public string Source
       {
         get
         {
             return source;
         }
         set
         {
              source = value;
              OnPropertyChanged(m => m.Source);
         }
     }
     public string source;

    }
}
