/*
 * Holds one feed entry read through the data contract. Each field is kept in a private backing
 * field and exposed through a property whose setter reports changes via OnPropertyChanged. Some
 * setters derive display values as they run: Time fills ShowTime, User falls back into ShowSource,
 * and a non-empty DoingsSource overwrites ShowSource, so the order in which a deserializer or
 * caller sets them decides the result. Read-only properties build image and avatar URLs from
 * Image, User and SectionType. A separately held bitmap is attached with SetImgSource and read
 * back through ImgSource and IsImageLoaded.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel;
using CydaLin.Cherry.Framework;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using CydaLin.Cherry.Framework.Utils;
namespace CydaLin.Cherry.Service.Models
{
    /// <summary>
    /// Only members marked DataMember belong to the contract, so ImageUrl, UserAvatarUrl, the
    /// bitmap properties, IsCoverStatus, IsFirst, ShowTime and ShowSource are not serialized.
    /// DataContractSerializer writes through the property setters, so their side effects also run
    /// during deserialization.
    /// </summary>
    [DataContract]
    public class Status : ModelBase<Status>
    {
        #region Properties
        /// <summary>
        /// Private auto-property backing IsCoverStatus; it is not serialized, and changing it
        /// raises no notification.
        /// </summary>
        private bool isCoverStatus { get; set; }
        private bool isFirst;
       
     
        /// <summary>
        /// Wrapper for the bitmap attached by SetImgSource. It stays null until ImgSource or
        /// SetImgSource first creates it with an empty target.
        /// </summary>
        private CydaLin.Cherry.Framework.Utils.WeakReferenceGeneric<BitmapSource> bitmapImage;
        private string id;

        [DataMember(Name = "id")]
        public string ID
        {
            get { return id; }
            // Setters of this shape assign and notify only when the value differs, so writing the
            // same value again raises nothing.
            set { if (id != value){ id = value; OnPropertyChanged(m => m.ID);}}
        }

        private string comment_num;

        [DataMember(Name = "comment_num")]
        public string CommentNum
        {
            get { return comment_num; }
            set { if (comment_num != value){ comment_num = value; OnPropertyChanged(m => m.CommentNum);}}
        }

        private string time;

        [DataMember(Name = "time")]
        public string Time
        {
            get { return time; }
            // ShowTime is recomputed from the new time before the Time notification, but ShowTime
            // itself raises no change event; UpdateShowTime redoes the same conversion later on
            // request.
            set { if (time != value){ time = value; ShowTime = TimeHelper.ConvertToShow(time); OnPropertyChanged(m => m.Time); } }
        }

        private User user;

        [DataMember(Name = "user")]
        public User User
        {
            get { return user; }
            set
            {
                if (user != value)
                {
                    user = value;
                    // The user name fills ShowSource only when nothing set it earlier. Example: if
                    // DoingsSource "abc" came first, ShowSource stays "abc"; if User comes first,
                    // ShowSource takes the user name until a later non-empty DoingsSource replaces
                    // it.
                    if (string.IsNullOrEmpty(this.ShowSource))
                    {
                        // A missing user or a null UserName gives the placeholder "未知"; an empty
                        // but non-null UserName is copied as is.
                        if (user == null || user.UserName == null)
                        {
                            ShowSource = "未知";
                        }
                        else
                        {
                            ShowSource = user.UserName;
                        }
                    }
                    OnPropertyChanged(m => m.User);
                }
            }
        }

        private string is_fav;

        [DataMember(Name = "is_fav")]
        public string IsFav
        {
            get { return is_fav; }
            set { if (is_fav != value){ is_fav = value; OnPropertyChanged(m => m.IsFav);}}
        }

        private string content;

        [DataMember(Name = "content")]
        public string Content
        {
            get { return content; }
            set { if (content != value) { content = value; OnPropertyChanged(m => m.Content);}}
        }

        private Status retweeted_status;

        [DataMember(Name = "retweeted_status")]
        public Status RetweetedStatus
        {
            get { return retweeted_status; }
            // The nested entry is a full Status, so it is deserialized with the same setter side
            // effects.
            set { if (retweeted_status != value){ retweeted_status = value; OnPropertyChanged(m => m.RetweetedStatus);}}
        }

        private LinkContent linkcontent;

        [DataMember(Name = "linkcontent")]
        public LinkContent LinkContent
        {
            get { return linkcontent; }
            set { if (linkcontent != value){ linkcontent = value; OnPropertyChanged(m => m.LinkContent);}}
        }

        private Image image;

        [DataMember(Name = "image")]
        public Image Image
        {
            get { return image; }
            set { if (image != value){ image = value; OnPropertyChanged(m => m.Image);}}
        }


        /// <summary>
        /// Computed from Image and SectionType, and nothing is notified when either of them
        /// changes. Example: OriginalUrl "abc" with SectionType "5" or "57" gives "abc/460"; with
        /// SectionType "4" or null it gives "abc"; with no image or an empty OriginalUrl it gives
        /// an empty string.
        /// </summary>
        public string ImageUrl
        {
            get
            {
                if (this.Image == null || string.IsNullOrEmpty(this.Image.OriginalUrl))
                {
                    return "";
                }
                else if (this.SectionType != null && this.SectionType.StartsWith("5"))
                {
                    return this.Image.OriginalUrl + "/460";
                }
                else
                {
                    return this.Image.OriginalUrl;
                }
            }
        }

        /// <summary>
        /// Same rule as ImageUrl applied to the user's avatar: when SectionType starts with "5",
        /// Avatar "abc" becomes "abc/50"; a missing user or an empty Avatar gives an empty string.
        /// </summary>
        public string UserAvatarUrl
        {
            get
            {
                if (user == null || string.IsNullOrEmpty(user.Avatar))
                {
                    return "";
                }
                else if (this.SectionType != null && this.SectionType.StartsWith("5"))
                {
                    return user.Avatar + "/50";
                }
                else
                {
                    return user.Avatar;
                }
            }
        }

        private string section_id;

        [DataMember(Name = "section_id")]
        public string SectionID
        {
            get { return section_id; }
            set { if (section_id != value){ section_id = value; OnPropertyChanged(m => m.SectionID); } }
        }

        private string section_type;

        [DataMember(Name = "section_type")]
        public string SectionType
        {
            get { return section_type; }
            set { if (section_type != value) { section_type = value; OnPropertyChanged(m => m.SectionType); } }
        }

        private string template_info;

        [DataMember(Name = "template_info")]
        public string TemplateInfo
        {
            get { return template_info; }
            set { if (template_info != value) { template_info = value; OnPropertyChanged(m => m.TemplateInfo); } }
        }

        private string source;

        [DataMember(Name = "source")]
        public string Source
        {
            get { return source; }
            set { if (source != value) { source = value; OnPropertyChanged(m => m.Source); } }
        }

        private string title;

        [DataMember(Name = "title")]
        public string Title
        {
            get { return title; }
            set { if (title != value) { title = value; OnPropertyChanged(m => m.Title); } }
        }

        private string description;

        [DataMember(Name = "description")]
        public string Description
        {
            get { return description; }
            set { if (description != value) { description = value; OnPropertyChanged(m => m.Description); } }
        }

        private string url;

        [DataMember(Name = "url")]
        public string Url
        {
            get { return url; }
            set { if (url != value) { url = value; OnPropertyChanged(m => m.Url); } }
        }

        private Video video;

        [DataMember(Name = "video")]
        public Video Video
        {
            get { return video; }
            set { if (video != value) { video = value; OnPropertyChanged(m => m.Video); } }
        }

        private Audio audio;

        [DataMember(Name = "audio")]
        public Audio Audio
        {
            get { return audio; }
            set { if (audio != value) { audio = value; OnPropertyChanged(m => m.Audio); } }
        }

        private int is_read;

        [DataMember(Name = "is_read")]
        public int IsRead
        {
            get { return is_read; }
            set { if (is_read != value) { is_read = value; OnPropertyChanged(m => m.IsRead); } }
        }


        /// <summary>
        /// The getter creates the wrapper as a side effect. It returns the bitmap only when the
        /// wrapper reports IsAlive and a non-null Target, and null otherwise, so callers must be
        /// able to attach the bitmap again through SetImgSource.
        /// </summary>
        public ImageSource ImgSource
        {
            get
            {
                if (this.bitmapImage == null)
                {
                    this.bitmapImage = new WeakReferenceGeneric<BitmapSource>(null);
                }
               

                if (bitmapImage.IsAlive && (bitmapImage.Target != null))
                {
                    return bitmapImage.Target;
                }
                return null;
            }
        }

        /// <summary>
        /// Creates the wrapper if needed, then replaces its target; passing null clears it. No
        /// notification is raised for ImgSource or IsImageLoaded.
        /// </summary>
        public void SetImgSource(BitmapSource source)
        {
            if (this.bitmapImage == null)
            {
                this.bitmapImage = new WeakReferenceGeneric<BitmapSource>(null);
            }

            this.bitmapImage.Target = source;
        }

        public bool IsImageLoaded
        {
            get {

                // The null checks run first, so PixelHeight and PixelWidth are read only from an
                // existing bitmap. A bitmap with zero height or width counts as not loaded. Unlike
                // ImgSource, this getter never creates the wrapper.
                if (bitmapImage != null && bitmapImage.Target != null && bitmapImage.IsAlive && (bitmapImage.Target.PixelHeight != 0 && bitmapImage.Target.PixelWidth != 0))
                {
                    return true;
                }
                return false;
            }
        }

        private string continuation;

        [DataMember(Name = "continuation")]
        public string Continuation
        {
            get { return continuation; }
            set { if (continuation != value) { continuation = value; OnPropertyChanged(m => m.Continuation); } }
        }

        private string prev;

        [DataMember(Name = "prev")]
        public string Prev
        {
            get { return prev; }
            set { if (prev != value) { prev = value; OnPropertyChanged(m => m.Prev); } }
        }

        private string next;

        [DataMember(Name = "next")]
        public string Next
        {
            get { return next; }
            set { if (next != value) { next = value; OnPropertyChanged(m => m.Next); } }
        }

        private string media_id;

        [DataMember(Name = "media_id")]
        public string MediaID
        {
            get { return media_id; }
            set { if (media_id != value) { media_id = value; OnPropertyChanged(m => m.MediaID); } }
        }
        private string owner_id;

        [DataMember(Name = "owner_id")]
        public string OwnerID
        {
            get { return owner_id; }
            set { if (owner_id != value) { owner_id = value; OnPropertyChanged(m => m.OwnerID); } }
        }

        private int doings_type;

        [DataMember(Name = "doings_type")]
        public int DoingsType
        {
            get { return doings_type; }
            set { if (doings_type != value) { doings_type = value; OnPropertyChanged(m => m.DoingsType); } }
        }

        private string author;

        [DataMember(Name = "author")]
        public string Author
        {
            get { return author; }
            // Unlike most setters, Author, DoingsSource, Topic and IsFirst assign and notify even
            // when the value is unchanged.
            set { author = value; OnPropertyChanged(m => m.Author); }
        }

        private string doings_source;

        [DataMember(Name = "doings_source")]
        public string DoingsSource
        {
            get { return doings_source; }
            // A non-empty value always overwrites ShowSource, whatever User put there; a null or
            // empty value leaves ShowSource as it was.
            set { doings_source = value; if (!string.IsNullOrEmpty(doings_source)){ShowSource = doings_source; }OnPropertyChanged(m => m.DoingsSource);}
        }


        private Topic topics;

        [DataMember(Name = "topics")]
        public Topic Topic
        {
            get { return topics; }
            set { topics = value; OnPropertyChanged(m => m.Topic); }
        }


        public bool IsCoverStatus
        {
            get { return isCoverStatus; }
            // No notification is raised here, unlike IsFirst.
            set { isCoverStatus = value; }
        }

        public bool IsFirst
        {
            get { return isFirst; }
            set { isFirst = value; OnPropertyChanged(m => m.IsFirst); }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Plain auto-properties without change notification, written by the Time, User and
        /// DoingsSource setters.
        /// </summary>
        public string ShowTime { get; set; }
        public string ShowSource { get; set; }

        /// <summary>
        /// Recomputes ShowTime from the stored time string without touching Time, and raises no
        /// notification.
        /// </summary>
        public void UpdateShowTime()
        {
            ShowTime = TimeHelper.ConvertToShow(time);
        }


        #endregion
    }
}
