using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text;

namespace CydaLin.Cherry.Framework.Phone
{
    /// <summary>
    /// 独立存储文件操作。路径可用 / 或 \，可带前导 /，大小写不敏感（同手机上的独立存储）。
    /// </summary>
    public static class IsolatedStorageFileUtils
    {
        public static bool FileExists(string path)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                return store.FileExists(Resolve(store, path));
            }
        }

        /// <summary>
        /// The file's UTF-8 text, or null when there is no such file.
        /// </summary>
        public static string ReadFile(string path)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                string file = Resolve(store, path);
                if (!store.FileExists(file))
                    return null;
                using (StreamReader reader = new StreamReader(store.OpenFile(file, FileMode.Open, FileAccess.Read), Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Replaces the file with the data; the content type does not change the bytes written.
        /// </summary>
        public static void WriteTo(byte[] data, string contentType, string path)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (IsolatedStorageFileStream stream = store.OpenFile(Resolve(store, path), FileMode.Create, FileAccess.Write))
            {
                stream.Write(data, 0, data.Length);
            }
        }

        public static void DeleteFile(string path)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                string file = Resolve(store, path);
                if (store.FileExists(file))
                    store.DeleteFile(file);
            }
        }

        public static void CreateDirectory(string path)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                store.CreateDirectory(Resolve(store, path));
            }
        }

        /// <summary>
        /// Deletes the folder with everything in it.
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                DeleteDirectory(store, Resolve(store, path));
            }
        }

        /// <summary>
        /// Bare names of the files that match dir + pattern, e.g. ("Cherry/Others/", "*").
        /// </summary>
        public static string[] GetAllFiles(string dir, string pattern)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                return store.GetFileNames(ResolveSearch(store, dir + pattern));
            }
        }

        /// <summary>
        /// Bare names of the folders that match dir + pattern, e.g. ("Cherry/Statuses/Original", "/*").
        /// </summary>
        public static string[] GetAllDirectorys(string dir, string pattern)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                return store.GetDirectoryNames(ResolveSearch(store, dir + pattern));
            }
        }

        private static void DeleteDirectory(IsolatedStorageFile store, string dir)
        {
            if (!store.DirectoryExists(dir))
                return;
            foreach (string file in store.GetFileNames(dir + "/*"))
            {
                store.DeleteFile(dir + "/" + file);
            }
            foreach (string child in store.GetDirectoryNames(dir + "/*"))
            {
                DeleteDirectory(store, dir + "/" + child);
            }
            store.DeleteDirectory(dir);
        }

        private static string ResolveSearch(IsolatedStorageFile store, string search)
        {
            search = search.Replace('\\', '/');
            int slash = search.LastIndexOf('/');
            if (slash < 0)
                return search;
            return Resolve(store, search.Substring(0, slash)) + "/" + search.Substring(slash + 1);
        }

        /// <summary>
        /// A store path with / separators and no leading /, each part spelt as the existing entry
        /// that matches it ignoring case (an exact match first); parts that do not exist yet are kept as given.
        /// </summary>
        private static string Resolve(IsolatedStorageFile store, string path)
        {
            string resolved = string.Empty;
            bool exists = true;
            foreach (string part in path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string prefix = resolved.Length == 0 ? string.Empty : resolved + "/";
                string match = null;
                if (exists)
                {
                    match = store.GetDirectoryNames(prefix + "*").Concat(store.GetFileNames(prefix + "*"))
                        .Where(name => string.Equals(name, part, StringComparison.OrdinalIgnoreCase))
                        .OrderBy(name => name != part).FirstOrDefault();
                    exists = match != null;
                }
                resolved = prefix + (match ?? part);
            }
            return resolved;
        }
    }
}
