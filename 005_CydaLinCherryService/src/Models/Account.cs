/*
 * Holds one user account's profile as a data-contract model whose properties raise change
 * notifications through ModelBase<Account>. Each property is backed by a private field and carries
 * a DataMember name that fixes its serialized key. Because the members are properties,
 * serialization reads and writes through their getters and setters. Most setters compare the new
 * value with the field and notify only on a change, while the last four assign and notify every
 * time. Counts, flags and ids are all kept as strings.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    /// <summary>
    /// DataContract makes serialization opt-in: only members marked DataMember are read or written,
    /// so a new property needs the attribute and a key name to be carried with the rest.
    /// </summary>
    [DataContract]
    public class Account : ModelBase<Account>
    {
        /// <summary>
        /// Backing fields follow the serialized key spelling, such as screen_name or fans_num,
        /// while the properties use Pascal case; the DataMember Name on each property, not the
        /// field name, decides the key.
        /// </summary>
        private string id;
        private string type;
        private string screen_name;
        private string fans_num;
        private string follows_num;
        private string doings_num;
        private string last_doings;
        private string name;
        private string shorturl;
        private string coin;
        private string exp;
        private string url;
        private string description;
        private string favor_number;
        /// <summary>
        /// Hobby is the only field that is not a string; it is null until something assigns it.
        /// </summary>
        private List<string> hobby;
        private string avatar;
        private string province;
        private string city;
        private string is_followed;
        private string is_fans;
        private string sectionid;

        /// <summary>
        /// The four fields from here on back setters that skip the equality check used above.
        /// </summary>
        private string is_bind;

        private string section_type;

        private string sns_section_id;

        private string sns_section_type;

        /// <summary>
        /// id
        /// </summary>
        [DataMember(Name = "id")]
        public string ID
        {
            get { return id; }
            // Setting ID to its current value does nothing; a new value is stored before
            // OnPropertyChanged runs, so a listener reading ID in its handler sees the new value.
            set
            {
                if (id != value)
                {
                    id = value;
                    // The lambda tells OnPropertyChanged which property is reported, so each
                    // setter's lambda points at its own property.
                    OnPropertyChanged(m => ID);
                }
            }
        }
        /// <summary>
        /// 用户类型
        /// </summary>
        [DataMember(Name = "type")]
        public string Type
        {
            get { return type; }
            set
            {
                // String != compares contents, so assigning an equal string held in a different
                // instance raises no notification.
                if (type != value)
                {
                    type = value;
                    OnPropertyChanged(m => Type);
                }
            }
        }

        /// <summary>
        /// 昵称
        /// </summary>
        [DataMember(Name = "screen_name")]
        public string ScreenName
        {
            get { return screen_name; }
            set
            {
                if (screen_name != value)
                {
                    screen_name = value;
                    OnPropertyChanged(m => ScreenName);
                }
            }
        }

        /// <summary>
        /// 粉丝数
        /// </summary>
        [DataMember(Name = "fans_num")]
        public string FansNum
        {
            get { return fans_num; }
            set
            {
                // FansNum is kept as text, e.g. "12"; code that sorts or sums it must parse it
                // first, since "9" sorts after "12" as text.
                if (fans_num != value)
                {
                    fans_num = value;
                    OnPropertyChanged(m => FansNum);
                }
            }
        }

        /// <summary>
        /// 关注数
        /// </summary>
        [DataMember(Name = "follows_num")]
        public string FollowsNum
        {
            get { return follows_num; }
            set
            {
                if (follows_num != value)
                {
                    follows_num = value;
                    OnPropertyChanged(m => FollowsNum);
                }
            }
        }

        /// <summary>
        /// 动态数
        /// </summary>
        [DataMember(Name = "doings_num")]
        public string DoingsNum
        {
            get { return doings_num; }
            set
            {
                if (doings_num != value)
                {
                    doings_num = value;
                    OnPropertyChanged(m => DoingsNum);
                }
            }
        }

        /// <summary>
        /// 最后动态
        /// </summary>
        [DataMember(Name = "last_doings")]
        public string LastDoings
        {
            get { return last_doings; }
            set
            {
                if (last_doings != value)
                {
                    last_doings = value;
                    OnPropertyChanged(m => LastDoings);
                }
            }
        }

        /// <summary>
        /// 姓名
        /// </summary>
        [DataMember(Name = "name")]
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged(m => Name);
                }
            }
        }

        /// <summary>
        /// 个性域名
        /// </summary>
        [DataMember(Name = "shorturl")]
        public string ShortUrl
        {
            get { return shorturl; }
            set
            {
                if (shorturl != value)
                {
                    shorturl = value;
                    OnPropertyChanged(m => ShortUrl);
                }
            }
        }


        /// <summary>
        /// 虾币数
        /// </summary>
        [DataMember(Name = "coin")]
        public string Coin
        {
            get { return coin; }
            set
            {
                if (coin != value)
                {
                    // Coin, like the other counts, stays text and is null when nothing has been
                    // assigned.
                    coin = value;
                    OnPropertyChanged(m => Coin);
                }
            }
        }

        /// <summary>
        /// 虾米
        /// </summary>
        [DataMember(Name = "exp")]
        public string Exp
        {
            get { return exp; }
            set
            {
                if (exp != value)
                {
                    exp = value;
                    OnPropertyChanged(m => Exp);
                }
            }
        }

        /// <summary>
        /// 个人链接
        /// </summary>
        [DataMember(Name = "url")]
        public string Url
        {
            get { return url; }
            set
            {
                if (url != value)
                {
                    url = value;
                    OnPropertyChanged(m => Url);
                }
            }
        }

        /// <summary>
        /// 描述
        /// </summary>
        [DataMember(Name = "description")]
        public string Description
        {
            get { return description; }
            set
            {
                if (description != value)
                {
                    description = value;
                    OnPropertyChanged(m => Description);
                }
            }
        }

        /// <summary>
        /// 收藏数
        /// </summary>
        [DataMember(Name = "favor_number")]
        public string FavorNumber
        {
            get { return favor_number; }
            set
            {
                if (favor_number != value)
                {
                    favor_number = value;
                    OnPropertyChanged(m => FavorNumber);
                }
            }
        }

        /// <summary>
        /// 爱好
        /// </summary>
        [DataMember(Name = "hobby")]
        public List<string> Hobby
        {
            get { return hobby; }
            set
            {
                // For the list, != compares references, so adding items to the current list or
                // assigning the same list again raises no notification; only a different list
                // instance does.
                if (hobby != value)
                {
                    hobby = value;
                    OnPropertyChanged(m => Hobby);
                }
            }
        }
        /// <summary>
        /// 头像
        /// </summary>
        [DataMember(Name = "avatar")]
        public string Avatar
        {
            get { return avatar; }
            set
            {
                // Avatar keeps whatever text is assigned, with no check of its form.
                if (avatar != value)
                {
                    avatar = value;
                    OnPropertyChanged(m => Avatar);
                }
            }
        }

        /// <summary>
        /// 省
        /// </summary>
        [DataMember(Name = "province")]
        public string Province
        {
            get { return province; }
            set
            {
                if (province != value)
                {
                    province = value;
                    OnPropertyChanged(m => Province);
                }
            }
        }

        /// <summary>
        /// 市
        /// </summary>
        [DataMember(Name = "city")]
        public string City
        {
            get { return city; }
            set
            {
                if (city != value)
                {
                    city = value;
                    OnPropertyChanged(m => City);
                }
            }
        }

        /// <summary>
        /// 是否被关注
        /// </summary>
        [DataMember(Name = "is_followed")]
        public string IsFollowed
        {
            // IsFollowed and IsFans hold the flag as text rather than bool, so checks must compare
            // against the string values that are assigned.
            get { return is_followed; }
            set
            {
                if (is_followed != value)
                {
                    is_followed = value;
                    OnPropertyChanged(m => IsFollowed);
                }
            }
        }


        /// <summary>
        /// 是否是粉丝
        /// </summary>
        [DataMember(Name = "is_fans")]
        public string IsFans
        {
            get { return is_fans; }
            set
            {
                if (is_fans != value)
                {
                    is_fans = value;
                    OnPropertyChanged(m => IsFans);
                }
            }
        }

        /// <summary>
        /// section id
        /// </summary>
        [DataMember(Name = "section_id")]
        public string SectionID
        {
            // The serialized key is section_id while the field is sectionid; renaming either one
            // leaves the key unchanged, since only the DataMember Name controls it.
            get { return sectionid; }
            set
            {
                if (sectionid != value)
                {
                    sectionid = value;
                    OnPropertyChanged(m => SectionID);
                }
            }
        }

        /// <summary>
        /// From here the setters assign and notify unconditionally, so re-setting IsBind to the
        /// value it already holds still raises a notification.
        /// </summary>
        [DataMember(Name = "is_bind")]
        public string IsBind
        {
            get { return is_bind; }
            set
            {
                is_bind = value;
                OnPropertyChanged(m => IsBind);
            }
        }

        [DataMember(Name = "section_type")]
        public string SectionType
        {
            get { return section_type; }
            set
            {
                section_type = value;
                OnPropertyChanged(m => SectionType);
            }
        }

        /// <summary>
        /// SnsSectionID and SnsSectionType have their own keys, separate from SectionID and
        /// SectionType; nothing in this class keeps the two pairs in step.
        /// </summary>
        [DataMember(Name = "sns_section_id")]
        public string SnsSectionID
        {
            get { return sns_section_id; }
            set
            {
                sns_section_id = value;
                OnPropertyChanged(m => SnsSectionID);
            }
        }

        [DataMember(Name = "sns_section_type")]
        public string SnsSectionType
        {
            get { return sns_section_type; }
            set
            {
                // Listeners get a change notice for SnsSectionType on every assignment, including
                // null.
                sns_section_type = value;
                OnPropertyChanged(m => SnsSectionType);
            }
        }
    }
}
