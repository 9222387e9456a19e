/*
 * Fills the Image elements named "image_0" to "image_6" with thumbnails for the current section.
 * Initialize loads a thumbnail from isolated storage when it is already cached under the section's
 * thumbnail directory. Otherwise it queues a download through ImageDLoader and shows the result
 * when the download completes. Clear empties every one of those seven images.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Framework.Phone;

namespace CydaLin.Cherry.Phone.Controls
{
    public partial class DefaultImageTemplate : UserControl
    {
        public DefaultImageTemplate()
        {
            // Required to initialize variables
            InitializeComponent();
        }

        public void Initialize(int imageIndex, string imageUrl)
        {
            // Looks up the element by name; an index with no matching Image returns null and is
            // skipped, as is a null URL.
            Image smallImage = this.FindName("image_" + imageIndex) as Image;

            if (smallImage != null && imageUrl != null)
            {
                string fileUri = ImageHelper.GetImageStoreUrl(Constants.StatusesThumbnailDir + Constants.DirectorySeparatorChar + App.Session.CurrentSection.SectionIdentity
                   , imageUrl);

                if (IsolatedStorageFileUtils.FileExists(fileUri))
                {
                    // Clearing Tag makes any download still pending for this image ignore its
                    // result, so it cannot replace the cached picture.
                    smallImage.Tag = null;
                    smallImage.Source = ImageHelper.GetBitmapImage(fileUri);
                }
                else
                {
                    string downLoadUrl = ImageHelper.GetTarget(imageUrl, ImageHelper.ThumbnailSectionImageWidth);

                    // Tag holds the last URL requested for this image; the completion handler
                    // checks it, so a slow download from an earlier call cannot overwrite a newer
                    // thumbnail.
                    smallImage.Tag = downLoadUrl;

                    // StoreUrl is the same cache path that the FileExists check above looks at.
                    ImageTask imageTask = new ImageTask() { DownLoadUrl = downLoadUrl, StoreUrl = fileUri };

                    imageTask.Complated += (sender, e) =>
                    {
                        if (downLoadUrl.Equals(smallImage.Tag))
                        {
                            smallImage.Source = e.DLoadSource;
                        }
                    };
                    
                    ImageDLoader.DownLoad(imageTask);
                }
            }
        }

        public void Clear()
        {
            for (int i = 0; i < 7; i++)
            {
                Image image = this.FindName("image_" + i) as Image;

                if (image != null)
                {
                    BitmapImage bitmapImage = image.Source as BitmapImage;

                    if (bitmapImage != null)
                    {
                        // Detaches the bitmap from its URI as well as removing it from the Image.
                        bitmapImage.UriSource = null;
                    }

                    image.Source = null;
                }
            }
        }
    }
}
