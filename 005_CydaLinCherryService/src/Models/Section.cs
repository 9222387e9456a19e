/*
 * Models one section with its identifiers, title, avatar, type, description, unread count,
 * template, selection flag, status, order, offline flag, nested sub-sections, topic tags and image
 * addresses. Each of these serializes under its contract name. Most setters notify only on change,
 * while TopicTags, Img and LocalImg notify on every assignment. Deserialization first marks the
 * section offline, so only an explicit is_offline value clears that flag. Loaded bitmaps are not
 * serialized: they are attached later through SetImgSource and SetSmallImgSource and read back
 * through ImgSource and ImgSmallSource. XmlRoot names the root element "section" for
 * XmlSerializer, whereas the DataMember names apply only to data-contract serialization.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CydaLin.Cherry.Framework;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CydaLin.Cherry.Framework.Utils;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    [XmlRoot("section")]
    public class Section : ModelBase<Section>
    {
        #region BitmapImage

        /// <summary>
        /// The large and small bitmaps are held only through WeakReferenceGeneric wrappers, not as
        /// DataMembers. They start null and are created lazily by the getters and setters below, so
        /// every accessor must handle a null wrapper.
        /// </summary>
        private WeakReferenceGeneric<BitmapSource> bitmapImage;
        private WeakReferenceGeneric<BitmapSource> bitmapImageSmall;

        #endregion

      

        private string id;
        /// <summary>
        /// 输出分组id
        /// </summary>
        [DataMember(Name = "id")]
        public string ID
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged(m => m.ID);
                }
            }
        }

        private string section_id;
        /// <summary>
        /// 输出分组section_id
        /// </summary>
        [DataMember(Name = "section_id")]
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
        /// <summary>
        /// 所属栏目的标题
        /// </summary>
        [DataMember(Name = "title")]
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


        private string avatar;
        /// <summary>
        /// 输出头像图标地址
        /// </summary>
        [DataMember(Name = "avatar")]
        public string Avatar
        {
            get { return avatar; }
            set
            {
                if (avatar != value)
                {
                    avatar = value;
                    OnPropertyChanged(m => m.Avatar);
                }
            }
        }

        private string section_type;
        /// <summary>
        /// 输出栏目类型
        /// </summary>
        [DataMember(Name = "section_type")]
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
        /// <summary>
        /// 所属栏目的标识符，由SectionType + "_" + SectionID拼成。
        /// </summary>
        public string SectionIdentity
        {
            // SectionIdentity is computed on each read and raises no notification when SectionType
            // or SectionID changes. Example: SectionType "rss" and SectionID "42" give "rss_42". A
            // null part concatenates as empty, so if both are null the result is "_".
            get { return this.SectionType + "_" + SectionID; }
        }

        #region description
        private string description;
        /// <summary>
        /// 所属栏目的描述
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
        #endregion

        private string unread_num;
        /// <summary>
        /// 该栏目的未读气泡数
        /// </summary>
        [DataMember(Name = "unread_num")]
        public string UnreadNumber
        {
            get { return unread_num; }
            set
            {
                if (unread_num != value)
                {
                    unread_num = value;
                    OnPropertyChanged(m => m.UnreadNumber);
                }
            }
        }

        private string template_id;
        /// <summary>
        /// 12: _blank格式链接，13: webview格式链接
        /// </summary>
        [DataMember(Name = "template_id")]
        public string TemplateID
        {
            get { return template_id; }
            set
            {
                if (template_id != value)
                {
                    template_id = value;
                    OnPropertyChanged(m => m.TemplateID);
                }
            }
        }

        private bool isSelect;
        /// <summary>
        /// 写入-读取用户里栏目是否被用户友情选中
        /// </summary>
        [DataMember(Name = "is_select")]
        public bool IsSelect
        {
            get { return isSelect; }
            set
            {
                if (isSelect != value)
                {
                    isSelect = value;
                    OnPropertyChanged(m => m.IsSelect);
                }
            }
        }

        private int status;
        /// <summary>
        /// 1:公开状态，2:锁定状态
        /// </summary>
        [DataMember(Name = "status")]
        public int Status
        {
            get { return status; }
            set
            {
                if (status!=value)
                {
                    status = value;
                    OnPropertyChanged(m => m.Status);
                }
            }
        }

        private int order;
        /// <summary>
        /// 设置固定栏目排序顺序
        /// </summary>
        [DataMember(Name="order")]
        public int Order
        {
            get { return order; }
            set
            {
                if (order != value)
                {
                    order = value;
                    OnPropertyChanged(m => m.Order);
                }
            }
        }

        private bool isOffline;
        /// <summary>
        /// 判断栏目是否过期
        /// </summary>
        [DataMember(Name = "is_offline")]
        public bool IsOffline
        {
            get { return isOffline; }
            set {
                if (isOffline != value)
                {
                    isOffline = value;
                    OnPropertyChanged(m => m.IsOffline);
                }
            }
        }
        /// <summary>
        /// 反序列化前将栏目默认设为已过期
        /// </summary>
        [OnDeserializing]
        public void SetIsOffline(StreamingContext sc)
        {
            // The runtime calls this before reading members, so a payload that omits is_offline
            // leaves the section offline, and only an explicit false marks it current. It goes
            // through the setter, so an unchanged value raises no notification.
            IsOffline = true;
        }

        /// <summary>
        /// This member serializes under "SubSection", unlike the snake-case keys of the other
        /// members, so payloads must use that exact key.
        /// </summary>
        private ObservableCollection<Section> sub_sections;
        /// <summary>
        /// 二级栏目
        /// </summary>
        [DataMember(Name = "SubSection")]
        public ObservableCollection<Section> SubSections
        {
            get { return sub_sections; }
            set
            {
                // This compares references, so editing the same collection in place raises nothing
                // here.
                if (sub_sections != value)
                {
                    sub_sections = value;
                    OnPropertyChanged(m => m.SubSections);
                }
            }
        }

        private List<TopicTag> topic_tags;
        /// <summary>
        /// 输出tag列表
        /// </summary>
        [DataMember(Name = "topic_tags")]
        public List<TopicTag> TopicTags
        {
            get { return topic_tags; }
            set
            {
                // There is no equality check, unlike most setters: every assignment, even of the
                // same list, notifies, while in-place edits of the List notify nothing.
                topic_tags = value;
                OnPropertyChanged(m => m.TopicTags);
            }
        }

        private string img;
        /// <summary>
        /// 输出栏目图片地址
        /// </summary>
        [DataMember(Name = "img")]
        public string Img
        {
            get { return img; }
            set
            {
                // Like TopicTags, this notifies on every assignment, including the same URL.
                img = value;
                OnPropertyChanged(m => m.Img);
            }
        }

        private string localimg;
        /// <summary>
        /// 本地栏目图片
        /// </summary>
        [DataMember(Name = "localimg")]
        public string LocalImg
        {
            get { return localimg; }
            set
            {
                localimg = value;
                OnPropertyChanged(m => m.LocalImg);
            }
        }

        #region 控制显示或获取与栏目头像，栏目背景相关的图片

        /// <summary>
        /// 返回已设置的栏目图片，未设置或已被回收时返回null。
        /// </summary>
        public ImageSource ImgSource
        {
            get
            {
                // The getter creates an empty wrapper instead of returning early, so the check
                // below can run on it. The first read therefore leaves a wrapper in place.
                if (bitmapImage == null)
                {
                    bitmapImage = new WeakReferenceGeneric<BitmapSource>(null);
                }
                // Both checks must pass; otherwise the getter returns null, so callers must be
                // ready to call SetImgSource again. Setting a new bitmap raises no notification
                // for ImgSource, so bindings refresh only when something else reads it again.
                if (bitmapImage.Target != null && bitmapImage.IsAlive)
                {               
                    return bitmapImage.Target;
                }
                return null;
            }
        }
        /// <summary>
        /// 设置栏目图片
        /// </summary>
        public void SetImgSource(BitmapSource source)
        {
            if (bitmapImage == null)
            {
                bitmapImage = new WeakReferenceGeneric<BitmapSource>(null);
            }
            // Passing null clears the stored bitmap, after which ImgSource returns null and
            // IsImageLoaded returns false.
            bitmapImage.Target = source;
        }

        public bool IsImageLoaded
        {
            get
            {
                // This is stricter than ImgSource: it checks the wrapper for null without creating
                // one and also requires non-zero pixel dimensions. A bitmap reporting 0 pixels
                // wide counts as not loaded even though ImgSource still returns it.
                if (bitmapImage != null && bitmapImage.Target != null && bitmapImage.IsAlive
                    && bitmapImage.Target.PixelHeight != 0 && bitmapImage.Target.PixelWidth != 0
                    )
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 返回已设置的栏目小图，未设置或已被回收时返回null。
        /// </summary>
        public ImageSource ImgSmallSource
        {
            get
            {
                // This mirrors ImgSource but uses the separate small-image wrapper, so the two
                // images are set and cleared independently.
                if (bitmapImageSmall == null)
                {
                    bitmapImageSmall = new WeakReferenceGeneric<BitmapSource>(null);
                }
                if (bitmapImageSmall.Target != null && bitmapImageSmall.IsAlive)
                {
                    return bitmapImageSmall.Target;
                }
                return null;
            }
        }
        /// <summary>
        /// 设置栏目小图
        /// </summary>
        public void SetSmallImgSource(BitmapSource source)
        {
            if (bitmapImageSmall == null)
            {
                bitmapImageSmall = new WeakReferenceGeneric<BitmapSource>(null);
            }
            // As with SetImgSource, this raises no notification and null clears the stored small
            // image.
            bitmapImageSmall.Target = source;
        }

        public bool IsImageSmallLoaded
        {
            get
            {
                // As with IsImageLoaded, both pixel dimensions must be non-zero for the small
                // image to count as loaded.
                if (bitmapImageSmall != null && bitmapImageSmall.Target != null && bitmapImageSmall.IsAlive
                    && bitmapImageSmall.Target.PixelHeight!=0 && bitmapImageSmall.Target.PixelWidth!=0
                    )
                {
                    return true;
                }
                return false;
            }
        }
        #endregion
    }
}
