/*
 * Stores each value in isolated storage, in a file whose path is the key itself. Add writes JSON
 * through IsolatedStorageFileUtils by default, or XML through XmlSerializer when asked. Get tells
 * the two formats apart by a leading '<', so a reader does not need to know which format the
 * writer chose. A key with no file yields default(T), not an error.
 */
using System;
using System.IO.IsolatedStorage;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using CydaLin.Cherry.Framework.Phone;

namespace CydaLin.Cherry.Service.Caching
{
	public class FileSystemCache : ICache
	{
        public FileSystemCache()
        {

        }

        public void Add<T>(string key, T value)
        {
            // Any existing file for the key is deleted first, so the new content fully replaces
            // it.
            if (IsolatedStorageFileUtils.FileExists(this.ResolveFile(key)))
                IsolatedStorageFileUtils.DeleteFile(this.ResolveFile(key));
            string json = CydaLin.Cherry.Framework.Utils.JsonHelper.Serialize<T>(value);
            IsolatedStorageFileUtils.WriteTo(Encoding.UTF8.GetBytes(json), "text/plain", this.ResolveFile(key));
        }

        public void Add<T>(string key, T value, bool isSaveAsXml)
        {
            if (!isSaveAsXml)
            {
                this.Add<T>(key, value);
                return;
            }
            // The XML path writes straight through IsolatedStorageFile with FileMode.Create
            // instead of using the helper that the JSON path uses.
            using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
            {
                string file = this.ResolveFile(key);
                if (iso.FileExists(file))
                    iso.DeleteFile(file);
                using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(file, FileMode.Create, iso))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(T));
                    xs.Serialize(stream, value);
                }
            }

        }

        public T Get<T>(string key)
        {
            if (!IsolatedStorageFileUtils.FileExists(this.ResolveFile(key)))
                return default(T);
            string json = IsolatedStorageFileUtils.ReadFile(this.ResolveFile(key));
            // XmlSerializer output can start with a byte-order mark, so it is trimmed before the
            // test. For example, "<ArrayOfStatus…" is read as XML and "[{…}]" is read as JSON.
            if (json != null && json.TrimStart('\uFEFF').StartsWith("<"))
            {
                XmlSerializer xs = new XmlSerializer(typeof(T));
                using (StringReader reader = new StringReader(json.TrimStart('\uFEFF')))
                    return (T)xs.Deserialize(reader);
            }
            return CydaLin.Cherry.Framework.Utils.JsonHelper.Deserialize<T>(json);
        }

        public void Remove(string key)
		{
            if (IsolatedStorageFileUtils.FileExists(this.ResolveFile(key)))
                IsolatedStorageFileUtils.DeleteFile(this.ResolveFile(key));
		}

		public void Clear()
		{
		}

        public Boolean Exist(string key)
        {
            return IsolatedStorageFileUtils.FileExists(this.ResolveFile(key));
        }

        /// <summary>
        /// Keys are used verbatim as paths, so Constants.Path_Section_Classify names the file
        /// "Cherry/AllSection/section_classify".
        /// </summary>
        private string ResolveFile(string key)
        {
            return key;
        }
    }
}
