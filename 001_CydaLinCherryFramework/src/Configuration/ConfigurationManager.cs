/*
 * Loads key/value pairs from App.config into a static dictionary when the type is first used, and
 * serves them through an indexer on one shared instance. Callers read values as
 * ConfigurationManager.Current[key].
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CydaLin.Cherry.Framework.Utils;

namespace CydaLin.Cherry.Framework.Configuration
{
    /// <summary>
    /// 配置管理器
    /// </summary>
    public class ConfigurationManager
    {
        private static ConfigurationManager current = new ConfigurationManager();

        /// <summary>
        /// Static field initializers run before the static constructor body, so this dictionary
        /// already exists when LoadSettings fills it.
        /// </summary>
        private static IDictionary<String, String> settings = 
            new Dictionary<String, String>();

        static ConfigurationManager()
        {
            current.LoadSettings();
        }

        /// <summary>
        /// 根据 key 得到 value
        /// </summary>
        /// <param name="key">配置 key</param>
        /// <returns>value</returns>
        public String this[ String key ]
        {
            // A key that is not in the file throws KeyNotFoundException.
            get { return settings[ key ]; }
        }

        /// <summary>
        /// 获取 ConfigurationManager 对象实例
        /// </summary>
        public static ConfigurationManager Current
        {
            get { return current; }
        }

        private void LoadSettings()
        {
            XmlReaderSettings readerSettings = new XmlReaderSettings()
            {
                XmlResolver = new XmlXapResolver()
            };

            // The file's bytes are read by LocalFileUtils and parsed from memory, and
            // XmlXapResolver resolves any external references.
            XmlReader reader = XmlReader.Create(
                new MemoryStream(
                    LocalFileUtils.ReadBytes("App.config")), readerSettings);
            using ( reader )
            {
                while ( reader.Read() )
                {
                    // Every appSetting element at any depth counts. A repeated key keeps its last
                    // value, and a missing value attribute stores null.
                    if ( reader.NodeType == XmlNodeType.Element && reader.Name == "appSetting" )
                    {
                        settings[ reader.GetAttribute( "key" ) ] = reader.GetAttribute( "value" );
                    }
                }
            }
        }
    }
}
