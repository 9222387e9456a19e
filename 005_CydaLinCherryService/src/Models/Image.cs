/*
 * Describes one image as a data contract whose url, originalurl, height, width and size members
 * serialize under those lowercase names. The dimensions and the byte size are kept as strings, so
 * callers must parse them before doing arithmetic. Each contract setter skips the notification
 * when the value is unchanged. Status and ID have no DataMember attribute, so contract
 * serialization neither writes nor reads them. As plain auto-properties they also raise no change
 * notification.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class Image : ModelBase<Image>
    {
        private string url;
        /// <summary>
        /// 输出url地址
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
                    OnPropertyChanged(m => m.Url);
                }
            }
        }

        private string originalurl;

        /// <summary>
        /// 原始图片url地址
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

        private string height;

        /// <summary>
        /// 输出图片高度
        /// </summary>
        [DataMember(Name = "height")]
        public string Height
        {
            get { return height; }
            set
            {
                // String comparison is by exact characters, so "100" and "100.0" count as
                // different values and both raise a notification.
                if (height != value)
                {
                    height = value;
                    OnPropertyChanged(m => m.Height);
                }
            }
        }

        private string width;

        /// <summary>
        /// 输出图片宽度
        /// </summary>
        [DataMember(Name = "width")]
        public string Width
        {
            get { return width; }
            set
            {
                if (width != value)
                {
                    width = value;
                    OnPropertyChanged(m => m.Width);
                }
            }
        }

        private string size;

        /// <summary>
        /// 输出图片大小, 单位b
        /// </summary>
        [DataMember(Name = "size")]
        public string Size
        {
            get { return size; }
            set
            {
                if (size != value)
                {
                    size = value;
                    OnPropertyChanged(m => m.Size);
                }
            }
        }

        /// <summary>
        /// 图片状态
        /// </summary>
        public Status Status { get; set; }

        /// <summary>
        /// Because this is not a DataMember, an image round-tripped through contract serialization
        /// comes back with ID null and Status at its default value.
        /// </summary>
        public string ID { get; set; }
    }
}
