/*
 * Describes one recommended app as a data-contract model built from auto-properties, so
 * assignments here raise no change notifications of their own. All but one property carry
 * DataMember names that set their serialized keys.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    [DataContract]
    public class AppRecommend : ModelBase<AppRecommend>
    {
        /// <summary>
        /// ID
        /// </summary>
        [DataMember(Name = "app_id")]
        public string AppID
        {
            get;
            set;
        }

        /// <summary>
        /// 应用名称
        /// </summary>
        [DataMember(Name = "app_name")]
        public string AppName
        {
            get;
            set;
        }

        /// <summary>
        /// 描述
        /// </summary>
        [DataMember(Name = "description")]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// 应用产品链接
        /// </summary>
        [DataMember(Name = "download_url")]
        public string DownLoadUrl
        {
            get;
            set;
        }

        /// <summary>
        /// app icon
        /// </summary>
        [DataMember(Name = "avatar")]
        public string Avatar
        {
            get;
            set;
        }

        /// <summary>
        /// 是否是广告
        /// </summary>
        public bool IsAds
        {
            // IsAds has no DataMember, so serialization skips it; it stays false unless code sets
            // it after the object is created.
            get;
            set;
        }
    }
}
