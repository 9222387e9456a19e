using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Resources;
using System.Xml.Linq;

namespace CydaLin.Cherry.Framework.Phone
{
    /// <summary>
    /// 应用清单 WMAppManifest.xml 中 App 元素的属性。
    /// </summary>
    public class WMAppManifest
    {
        public string Version { get; set; }
    }

    public static class WMAppManifestUtils
    {
        /// <summary>
        /// Reads the package's WMAppManifest.xml, or the resource of that name in the app's
        /// assembly.
        /// </summary>
        public static WMAppManifest GetWMAppManifest()
        {
            StreamResourceInfo info = Application.GetResourceStream(new Uri("WMAppManifest.xml", UriKind.Relative));
            Stream stream = info != null
                ? info.Stream
                : Application.Current.GetType().Assembly.GetManifestResourceStream("WMAppManifest.xml");
            using (stream)
            {
                XElement app = XDocument.Load(stream).Descendants().First(e => e.Name.LocalName == "App");
                return new WMAppManifest { Version = (string)app.Attribute("Version") };
            }
        }
    }
}
