/*
 * Describes one tag attached to a topic, using the same data-contract pattern: each attributed
 * property maps to a wire name and reports changes through OnPropertyChanged. The backing fields
 * are private and unattributed, so only the properties are serialized. ID and Title notify only
 * when the new string differs by value, while the remaining setters notify on every assignment.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class TopicTag : ModelBase<TopicTag>
    {
        [DataMember(Name = "id")]
        public string ID
        {
            get { return id; }
            set
            {
                // String != compares contents, so assigning an equal string, such as "5" over "5",
                // skips both the store and the notification.
                if(id !=value)
                {
                    id = value;
                    OnPropertyChanged(m => m.ID);
                }        
            }
        }
        string id;
      
        [DataMember(Name = "title")]
        public string Title
        {
            get { return title; }
            set
            {
                if(title != value)
                {
                  title = value;
                  OnPropertyChanged(m => m.Title);
                }
            }
        }
        string title;
     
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
        string description;
    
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
        string avatar;
  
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
        string img;
  
        [DataMember(Name = "time")]
        public string Time
        {
            get { return time; }
            set
            {
                time = value;
                OnPropertyChanged(m => m.Time);
            }
        }
        string time;
  
        /// <summary>
        /// This field is declared before its property rather than after it. Declaration order does
        /// not change which members serialize, because only the Source property carries the
        /// DataMember attribute.
        /// </summary>
        string source;
        [DataMember(Name = "source")]
        public string Source
        {
            get { return source; }
            set
            {
                source = value;
                OnPropertyChanged(m => m.Source);
            }
        }
 
    }
}
