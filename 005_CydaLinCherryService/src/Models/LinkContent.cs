/*
 * Models a fetched web page: its short URL, original address, main content, title, summary,
 * character count and images, each serialized under a lowercase contract name. Most setters notify
 * only on change, but Title always notifies and first rewrites curly single quotes to straight
 * apostrophes. ContentSize is a string even though it describes a count, so consumers must parse
 * it. ImageList holds Image models. Replacing the collection notifies, while adding or removing
 * items is reported only by the collection's own events.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CydaLin.Cherry.Framework;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CydaLin.Cherry.Framework.Utils;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class LinkContent : ModelBase<LinkContent>
    {
        private string shorturl;
        /// <summary>
        /// 输出气泡地址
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
                    OnPropertyChanged(m => m.ShortUrl);
                }
            }
        }

        private string originalurl;
        /// <summary>
        /// 原始网页地址
        /// </summary>
        [DataMember(Name = "originalurl")]
        public string OriginalUrl
        {
            get { return originalurl; }
            set
            {
                if (originalurl != value)
                {
                    originalurl = value;
                    OnPropertyChanged(m => m.OriginalUrl);
                }
            }
        }

        private string content;
        /// <summary>
        /// 输出网页主体内容
        /// </summary>
        [DataMember(Name = "content")]
        public string Content
        {
            get { return content; }
            set
            {
                if (content != value)
                {
                    content = value;
                    OnPropertyChanged(m => m.Content);
                }
            }
        }
        
        private string title;
        /// <summary>
        /// 输出网页标题
        /// </summary>
        [DataMember(Name = "title")]
        public string Title
        {
            get { return title; }
            set
            {
                // Null and empty values are stored as given, because calling Replace on null would
                // throw.
                if (!string.IsNullOrEmpty(value))
                {
                    // Example: a title of ‘Hello’ is stored as 'Hello'. There is no equality
                    // check, so assigning the same title again still fires the notification.
                    title = value.Replace("‘", "'").Replace("’", "'");
                }
                else
                {
                    title = value;
                }
                OnPropertyChanged(m => m.Title);
            }
        }

        private string description;
        /// <summary>
        /// 网页摘要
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
                    OnPropertyChanged(m => m.Description);
                }
            }
        }

        private string contentsize;
        /// <summary>
        /// 主体文章字符数
        /// </summary>
        [DataMember(Name = "contentsize")]
        public string ContentSize
        {
            get { return contentsize; }
            set
            {
                if (contentsize != value)
                {
                    contentsize = value;
                    OnPropertyChanged(m => m.ContentSize);
                }
            }
        }


        private ObservableCollection<Image> imagelist;

        /// <summary>
        /// 图片列表
        /// </summary>
        [DataMember(Name = "imagelist")]
        public ObservableCollection<Image> ImageList
        {
            get { return imagelist; }
            set
            {
                // This compares references, so handing back the same collection instance raises
                // nothing even if its contents were changed.
                if (imagelist != value)
                {
                    imagelist = value;
                    OnPropertyChanged(m => m.ImageList);
                }
            }
        }
    }
}
