using System;
using System.Xml.Serialization;

namespace CydaLin.Cherry.Framework.Configuration
{
    /// <summary>
    /// 配置项
    /// </summary>
    [XmlRoot("appSetting")]
    public class AppSetting
    {
        /// <summary>
        /// 获取或设置 Key
        /// </summary>
        [XmlAttribute(AttributeName = "key")]
        public String Key { get; set; }

        /// <summary>
        /// 获取或设置 配置值
        /// </summary>
        [XmlAttribute(AttributeName = "value")]
        public String Value { get; set; }
    }
}
