using System.Collections.Generic;
using System.Xml.Serialization;

namespace CydaLin.Cherry.Framework.Configuration
{
    /// <summary>
    /// 配置实体
    /// </summary>
    [XmlRoot("config")]
    public class Configuration
    {
        /// <summary>
        /// 获取或设置 配置项集合
        /// </summary>
        [XmlArray("appSettings")]
        public List<AppSetting> AppSettings { get; set; }
    }
}
