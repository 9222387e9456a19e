/*
 * Represents a user profile as a data-contract model with private backing fields and attributed
 * properties mapped to wire names like username, fans_num and hobbies. Every setter first checks
 * whether the value changed, and only then stores it and calls OnPropertyChanged, so assigning the
 * same value again stays silent. Counts such as fans_num are kept as strings exactly as received,
 * so any arithmetic or numeric sorting needs an explicit parse first.
 */
using System;
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class User:ModelBase< User>
    {
        /// <summary>
        /// ID notifies only when the text differs. Assigning null over null is also a no-op,
        /// because null != null is false.
        /// </summary>
        [DataMember(Name = "id")]
        public string ID
        {
            get { return id; }
            set
            {
              if(id !=value)
               {
                  id = value;
                  OnPropertyChanged(m => m.ID);
               }       
            }
        }
        string id;
       
        [DataMember(Name = "username")]
        public string UserName
        {
            get { return username; }
            set
            {
                if(username !=value)
                {
                  username = value;
                  OnPropertyChanged(m => m.UserName);
                }
            }
        }
        string username;
    
        [DataMember(Name = "avatar")]
        public string Avatar
        {
            get { return avatar; }
            set
            {
                if(avatar !=value)
                {
                   avatar = value;
                   OnPropertyChanged(m => m.Avatar);
                }
            
            }
        }
        string avatar;
    
        /// <summary>
        /// Type is a free-form string, and this type checks no set of allowed values.
        /// </summary>
        [DataMember(Name = "type")]
        public string Type
        {
            get { return type; }
            set
            {
                if (type != value)
                {
                    type = value;
                    OnPropertyChanged(m => m.Type);
                }
            }
        }
        string type;

        /// <summary>
        /// FansNum is compared as text, so replacing "10" with "010" counts as a change and
        /// notifies. No numeric range is enforced here.
        /// </summary>
        [DataMember(Name = "fans_num")]
        public string FansNum
        {
            get { return fans_num; }
            set
            {
                if(fans_num !=value)
                {
                     fans_num = value;
                     OnPropertyChanged(m => m.FansNum);
                }
               
            }
        }
        string fans_num;
   
        [DataMember(Name = "follows_num")]
        public string FollowsNum
        {
            get { return follows_num; }
            set
            {
                if(follows_num !=value)
                {
                    follows_num = value;
                    OnPropertyChanged(m => m.FollowsNum);
                }
               
            }
        }
        string follows_num;
    
        [DataMember(Name = "doings_num")]
        public string DoingsNum
        {
            get { return doings_num; }
            set
            {
                if(doings_num !=value)
                {
                   doings_num = value;
                   OnPropertyChanged(m => m.DoingsNum);
                }
             
            }
        }
        string doings_num;
    
        /// <summary>
        /// Url is stored as given, with no format check.
        /// </summary>
        [DataMember(Name = "url")]
        public string Url
        {
            get { return url; }
            set
            {
                if(url !=value)
                {
                url = value;
                OnPropertyChanged(m => m.Url);
                }
               
            }
        }
        string url;
  
        /// <summary>
        /// Hobbies is null until assigned, since nothing here creates the array.
        /// </summary>
        [DataMember(Name = "hobbies")]
        public string[] Hobbies
        {
            get { return hobbies; }
            set
            {
                // For string[], the != operator compares references rather than contents.
                // Assigning a new array that holds the same hobbies still stores it and notifies.
                // Changing an element inside the current array does neither.
                if(hobbies !=value)
                {
                   hobbies = value;
                   OnPropertyChanged(m => m.Hobbies);
                }
            }
        }
       string[] hobbies;
   
        [DataMember(Name = "description")]
        public string Description
        {
            get { return description; }
            set
            {
                if(description !=value)
                {
                   description = value;
                   OnPropertyChanged(m => m.Description);
                }
            }
        }
        string description;

    }
}
