/*
 * Holds one article as a data contract, where each member's Name gives its wire key; for example,
 * the key "is_fav" fills IsFav. Each property setter compares the new value with the stored field.
 * Only when they differ does it store the value and report the change through the base class's
 * OnPropertyChanged, naming the property by lambda. Every value except ImageList is kept as a
 * string, so flags and times are neither parsed nor checked here.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    /// <summary>
    /// Data contract serializers map only members marked DataMember, using their Name as the key; a
    /// key missing from the input leaves that field at its default, null.
    /// </summary>
    [DataContract]
    public class Article : ModelBase<Article>
    {
        /// <summary>
        /// Backing field; writing it directly skips the equality check and the change report that
        /// the ArticleID setter performs.
        /// </summary>
        private string articleid;

        [DataMember(Name = "articleid")]
        public string ArticleID
        {
            get
            {
                return articleid;
            }
            set
            {
                // String != compares by value, so assigning equal text stores nothing and reports
                // nothing, while assigning null over a value counts as a change.
                if (articleid != value)
                {
                    articleid = value;
                    // Reported after the field is written, so a listener reading ArticleID during
                    // the report already sees the new value.
                    this.OnPropertyChanged(m => m.ArticleID);
                }
            }
        }

        private string feedname;

        [DataMember(Name = "feedname")]
        public string FeedName
        {
            get
            {
                return feedname;
            }
            set
            {
                if (feedname != value)
                {
                    feedname = value;
                    this.OnPropertyChanged(m => m.FeedName);
                }
            }
        }

        private string title;

        [DataMember(Name = "title")]
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                if (title != value)
                {
                    title = value;
                    this.OnPropertyChanged(m => m.Title);
                }
            }
        }

        /// <summary>
        /// Kept as the raw string from the input; nothing in this class parses it or checks its
        /// format.
        /// </summary>
        private string createtime;

        [DataMember(Name = "createtime")]
        public string CreateTime
        {
            get
            {
                return createtime;
            }
            set
            {
                if (createtime != value)
                {
                    createtime = value;
                    this.OnPropertyChanged(m => m.CreateTime);
                }
            }
        }

        private string content;

        [DataMember(Name = "content")]
        public string Content
        {
            get
            {
                return content;
            }
            set
            {
                if (content != value)
                {
                    content = value;
                    this.OnPropertyChanged(m => m.Content);
                }
            }
        }

        private string description;

        [DataMember(Name = "description")]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                if (description != value)
                {
                    description = value;
                    this.OnPropertyChanged(m => m.Description);
                }
            }
        }

        /// <summary>
        /// A string rather than a bool, so any text, including null, is stored as given and callers
        /// interpret it themselves.
        /// </summary>
        private string isread;

        [DataMember(Name = "isread")]
        public string IsRead
        {
            get
            {
                return isread;
            }
            set
            {
                if (isread != value)
                {
                    isread = value;
                    this.OnPropertyChanged(m => m.IsRead);
                }
            }
        }

        private string originalurl;

        [DataMember(Name = "originalurl")]
        public string OriginalUrl
        {
            get
            {
                return originalurl;
            }
            set
            {
                if (originalurl != value)
                {
                    originalurl = value;
                    this.OnPropertyChanged(m => m.OriginalUrl);
                }
            }
        }

        /// <summary>
        /// Stays null when the input has no imagelist key, so code that iterates it must check for
        /// null first.
        /// </summary>
        private ObservableCollection<Image> imagelist;

        [DataMember(Name = "imagelist")]
        public ObservableCollection<Image> ImageList
        {
            get
            {
                return imagelist;
            }
            set
            {
                // Compares references, so only a different collection object is reported; adding
                // or removing items raises the collection's own CollectionChanged, not a change on
                // ImageList.
                if (imagelist != value)
                {
                    imagelist = value;
                    this.OnPropertyChanged(m => m.ImageList);
                }
            }
        }


        private string thumbnailurl;
        [DataMember(Name = "thumbnailurl")]
        public string ThumbnailUrl
        {
            get
            {
                return thumbnailurl;
            }
            set
            {
                if (thumbnailurl != value)
                {
                    thumbnailurl = value;
                    this.OnPropertyChanged(m => m.ThumbnailUrl);
                }
            }
        }

        private string is_fav;
        /// <summary>
        /// The wire key "is_fav" differs from the property name, so renaming IsFav is harmless but
        /// changing this Name breaks the mapping.
        /// </summary>
        [DataMember(Name = "is_fav")]
        public string IsFav
        {
            get
            {
                return is_fav;
            }
            set
            {
                if (is_fav != value)
                {
                    is_fav = value;
                    this.OnPropertyChanged(m => m.IsFav);
                }
            }
        }


        private string section_id;
        [DataMember(Name = "section_id")]
        public string SectionID
        {
            get
            {
                return section_id;
            }
            set
            {
                if (section_id != value)
                {
                    section_id = value;
                    this.OnPropertyChanged(m => m.SectionID);
                }
            }
        }

        private string section_type;

        [DataMember(Name = "section_type")]
        public string SectionType
        {
            get
            {
                return section_type;
            }
            set
            {
                if (section_type != value)
                {
                    section_type = value;
                    this.OnPropertyChanged(m => m.SectionType);
                }
            }
        }

        private string url;

        /// <summary>
        /// Read from its own key and stored apart from OriginalUrl; neither value is derived from
        /// the other.
        /// </summary>
        [DataMember(Name = "url")]
        public string Url
        {
            get
            {
                return url;
            }
            set
            {
                if (url != value)
                {
                    url = value;
                    this.OnPropertyChanged(m => m.Url);
                }
            }
        }

        private string continuation;

        /// <summary>
        /// Like every other member, it is stored exactly as received; nothing in this class reads
        /// it.
        /// </summary>
        [DataMember(Name = "continuation")]
        public string Continuation
        {
            get
            {
                return continuation;
            }
            set
            {
                if (continuation != value)
                {
                    continuation = value;
                    this.OnPropertyChanged(m => m.Continuation);
                }
            }
        }

    }
}
