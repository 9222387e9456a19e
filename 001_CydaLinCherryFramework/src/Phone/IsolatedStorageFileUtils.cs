/*
 * Wraps the application's isolated store: each method opens its own store handle, does one file or
 * folder operation and disposes the handle, so no store stays open between calls. Text is read as
 * UTF-8, and the listing and recursive delete trim a leading '/' before the path reaches the
 * store.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;

namespace CydaLin.Cherry.Framework.Phone
{
    public static class IsolatedStorageFileUtils
    {
        public static bool FileExists(string path)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                return store.FileExists(path);
            }
        }

        /// <summary>
        /// The file's UTF-8 text, or null when there is no such file.
        /// </summary>
        public static string ReadFile(string path)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // A missing file is reported as null instead of letting OpenFile throw.
                if (!store.FileExists(path))
                    return null;
                using (StreamReader reader = new StreamReader(store.OpenFile(path, FileMode.Open, FileAccess.Read), Encoding.UTF8))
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
            // FileMode.Create truncates an existing file, so writing 10 bytes over a 100-byte file
            // leaves exactly 10.
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (IsolatedStorageFileStream stream = store.OpenFile(path, FileMode.Create, FileAccess.Write))
            {
                stream.Write(data, 0, data.Length);
            }
        }

        public static void DeleteFile(string path)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Checked first, so deleting a missing file does nothing instead of throwing.
                if (store.FileExists(path))
                    store.DeleteFile(path);
            }
        }

        public static void CreateDirectory(string path)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                store.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Deletes the folder with everything in it.
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Only leading slashes are trimmed, e.g. "/Cherry/Cache" becomes "Cherry/Cache"
                // before the recursive walk.
                DeleteDirectory(store, path.TrimStart('/'));
            }
        }

        /// <summary>
        /// Bare names of the files that match dir + pattern, e.g. ("Cherry/Others/", "*").
        /// </summary>
        public static string[] GetAllFiles(string dir, string pattern)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                return store.GetFileNames((dir + pattern).TrimStart('/'));
            }
        }

        /// <summary>
        /// Bare names of the folders that match dir + pattern, e.g. ("Cherry/Statuses/Original", "/*").
        /// </summary>
        public static string[] GetAllDirectorys(string dir, string pattern)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                return store.GetDirectoryNames((dir + pattern).TrimStart('/'));
            }
        }

        private static void DeleteDirectory(IsolatedStorageFile store, string dir)
        {
            // A missing folder is ignored, which also ends the recursion on a path that is gone.
            if (!store.DirectoryExists(dir))
                return;
            // Files go first and subfolders are emptied recursively, because the store's
            // DeleteDirectory removes only an empty folder.
            foreach (string file in store.GetFileNames(dir + "/*"))
            {
                store.DeleteFile(dir + "/" + file);
            }
            foreach (string child in store.GetDirectoryNames(dir + "/*"))
            {
                // Child names come back bare, so the parent path is put in front, e.g. "Cherry" +
                // "/" + "Cache".
                DeleteDirectory(store, dir + "/" + child);
            }
            store.DeleteDirectory(dir);
        }
    }
}
