/*
 * Plain data holders: a width and height pair, a record for one image download and where it is
 * stored, and an observable list of sections labelled by a Key string.
 */
using System.Collections.ObjectModel;
using CydaLin.Cherry.Service.Models;

namespace CydaLin.Cherry.Phone.Models
{
    public class CompressedSize
    {
        public CompressedSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class ImageDownLoadItem
    {
        public string ID { get; set; }
        public Status RelateStatus { get; set; }
        public string StoreUrl { get; set; }
        public string StoreFileName { get; set; }
        public string DownloadUrl { get; set; }
        public string OriginalUrl { get; set; }
    }

    /// <summary>
    /// Inherits collection-change notification from ObservableCollection; Key stays null when the
    /// parameterless constructor is used.
    /// </summary>
    public class SectionGroup:ObservableCollection<Section>
    {
        public SectionGroup()
        { }

        public SectionGroup(string key)
        {
            Key = key;
        }

        public string Key { get; set; }
    }
}
