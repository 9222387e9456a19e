// Stands in for the phone platform types Microsoft.Xna.Framework.Media.MediaLibrary and Picture: saved pictures go to a folder (each recorded in TaskLog).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Media
{
    public sealed class MediaLibrary : IDisposable
    {
        /// <summary>The phone's "Saved Pictures" album: MyPictures/SavedPictures, or the temp folder when there is no MyPictures.</summary>
        private static string SavedPicturesFolder
        {
            get
            {
                string pictures = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                return Path.Combine(string.IsNullOrEmpty(pictures) ? Path.GetTempPath() : pictures, "SavedPictures");
            }
        }

        public Picture SavePicture(string name, Stream source)
        {
            Directory.CreateDirectory(SavedPicturesFolder);
            string path = Path.Combine(SavedPicturesFolder, Path.HasExtension(name) ? name : name + ".jpg");
            using (FileStream file = File.Create(path)) source.CopyTo(file);
            Microsoft.Phone.Tasks.TaskLog.Record("MediaLibrary.SavePicture: " + path + " (" + new FileInfo(path).Length + " bytes)");
            return new Picture();
        }

        public void Dispose()
        {
        }
    }

    public sealed class Picture
    {
        internal Picture()
        {
        }
    }
}
