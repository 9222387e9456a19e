// Stands in for the phone platform type System.IO.IsolatedStorage.IsolatedStorageSettings: a dictionary saved as a file in the isolated store.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "__ApplicationSettings";
        private static IsolatedStorageSettings applicationSettings;
        /// <summary>
        /// Values stay in memory until Save is called, whereas the phone also saves them when the
        /// app closes.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return applicationSettings ?? (applicationSettings = Load()); }
        }

        /// <summary>
        /// Not on the phone: drops the cached instance so the next ApplicationSettings reads the
        /// file again, losing unsaved changes.
        /// </summary>
        internal static void Forget()
        {
            applicationSettings = null;
        }

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        /// <summary>Writes every value (type name + DataContract XML) to the store.</summary>
        public void Save()
        {
            var root = new XElement("Settings");
            foreach (KeyValuePair<string, object> kv in values)
            {
                var entry = new XElement("Entry", new XAttribute("Key", kv.Key));
                if (kv.Value != null)
                {
                    Type t = kv.Value.GetType();
                    entry.Add(new XAttribute("Type", t.AssemblyQualifiedName));
                    var doc = new XDocument();
                    using (XmlWriter w = doc.CreateWriter()) new DataContractSerializer(t).WriteObject(w, kv.Value);
                    entry.Add(doc.Root);
                }
                root.Add(entry);
            }
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (Stream s = store.CreateFile(FileName))
                root.Save(s);
        }

        private static IsolatedStorageSettings Load()
        {
            var settings = new IsolatedStorageSettings();
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(FileName)) return settings;
                XElement root;
                using (Stream s = store.OpenFile(FileName, FileMode.Open, FileAccess.Read)) root = XElement.Load(s);
                foreach (XElement entry in root.Elements("Entry"))
                {
                    string key = (string)entry.Attribute("Key");
                    string typeName = (string)entry.Attribute("Type");
                    Type t = typeName == null ? null : Type.GetType(typeName);
                    if (typeName != null && t == null) continue;
                    object v = null;
                    XElement data = entry.Elements().FirstOrDefault();
                    if (t != null && data != null)
                        using (XmlReader r = data.CreateReader()) v = new DataContractSerializer(t).ReadObject(r);
                    settings.values[key] = v;
                }
            }
            return settings;
        }
    }
}
