/*
 * Shows one status entry in two stages: PreInitialize fills the avatar, name and time, and
 * Initialize later fills the text and the retweet block and starts picture downloads. LoadImage
 * hands each picture to the image downloader with its target Image as the task state, and
 * task_Complated uses that state to tell which of the two pictures arrived. Taps on either picture
 * open the picture page for the status kept in CurrentStatus, and a pressed picture is dimmed
 * until the gesture ends.
 */
using CydaLin.Cherry.Phone.Helper;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

using System.Windows.Media.Imaging;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Framework.Phone;
using Image = System.Windows.Controls.Image;

namespace CydaLin.Cherry.Phone.Controls
{
    public partial class WeiboItemTemplate : UserControl
    {
        public WeiboItemTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by both PreInitialize and Initialize; the tap handlers read it, so it must be set
        /// before a picture can be tapped.
        /// </summary>
        private Status CurrentStatus { get; set; }

        public void PreInitialize(Status status)
        {
            CurrentStatus = status;
            if (!string.IsNullOrEmpty(status.UserAvatarUrl))
            {
                // A malformed avatar URL makes the Uri constructor throw; the exception is
                // swallowed so the name and time still fill in.
                try
                {
                    imageAvatar.Source = new BitmapImage(new Uri(status.UserAvatarUrl));
                }
                catch (Exception)
                {
                }
            }
            lblName.Text = status.User.UserName;
            lblTime.Text = status.ShowTime;
        }

        public void Initialize(Status status)
        {
            CurrentStatus = status;

            spContent.Visibility = Visibility.Visible;
            lblContent.Text = status.Content;

            // Text mode hides the picture border even when the status has a picture.
            if (string.IsNullOrEmpty(status.ImageUrl) || App.Settings.Basic.IsEnableTextMode)
            {
                borderStatus.Visibility = Visibility.Collapsed;
            }
            else
            {
                LoadImage(status.ImageUrl, imageStatus);
            }

            if (status.RetweetedStatus != null)
            {
                // A retweet with no user or user name gets no prefix; otherwise the text reads
                // "@name:" followed directly by the retweeted content.
                string userName = (status.RetweetedStatus.User == null || string.IsNullOrEmpty(status.RetweetedStatus.User.UserName)) ? "" : "@" + status.RetweetedStatus.User.UserName + ":";
                lblRetContent.Text = userName + status.RetweetedStatus.Content;

                if (string.IsNullOrEmpty(status.RetweetedStatus.ImageUrl) || App.Settings.Basic.IsEnableTextMode)
                {
                    borderRetStatus.Visibility = Visibility.Collapsed;
                }
                else
                {
                    LoadImage(status.RetweetedStatus.ImageUrl, imageRetStatus);
                }
            }
            else
            {
                // Without a retweet, the whole retweet panel is hidden, not just its picture.
                spRet.Visibility = Visibility.Collapsed;
            }
        }

        private void LoadImage(string url, Image image)
        {
            ImageTask task = new ImageTask();
            task.State = image;
            // The cache path joins the original-statuses directory with the current section
            // identity, so each section keeps its own cached copies.
            string storeUrl = ImageHelper.GetImageStoreUrl(Constants.StatusesOriginalDir + Constants.DirectorySeparatorChar
                    + App.Session.CurrentSection.SectionIdentity, url);
            // A cached file is loaded from local storage and nothing is saved; otherwise the
            // picture is fetched at the content width, and StoreUrl tells the downloader where to
            // store it.
            if (IsolatedStorageFileUtils.FileExists(storeUrl))
            {
                task.DownLoadUrl = storeUrl;
            }
            else
            {
                task.DownLoadUrl = ImageHelper.GetTarget(url, ImageHelper.ContentImageWidth);
                task.StoreUrl = storeUrl;
            }

            task.Complated += new DownLoadCompleted(task_Complated);
            ImageDLoader.DownLoad(task);
        }

        void task_Complated(object sender, DLoadComplateEventArgs e)
        {
            // State is the Image passed to LoadImage, and it picks the branch below; the status
            // picture gets width 432 and the retweeted picture 420, with any margin cleared once
            // the picture has loaded.
            Image image = (sender as ImageTask).State as Image;
            if (image.Equals(imageStatus))
            {
                imageStatus.Source = e.DLoadSource;
                imageStatus.Margin = new Thickness(0);
                imageStatus.Width = 432;
            }
            else if (image.Equals(imageRetStatus))
            {
                imageRetStatus.Source = e.DLoadSource;
                imageRetStatus.Margin = new Thickness(0);
                imageRetStatus.Width = 420;
            }
        }

        /// <summary>
        /// The page receives the status's own ImageUrl, not the resized download URL, placed in the
        /// query string without encoding.
        /// </summary>
        private void imageStatus_Tap(object sender, GestureEventArgs e)
        {
            (App.Current as App).RootFrame.Navigate(new Uri(string.Format("/ViewPicturePage.xaml?url={0}", CurrentStatus.ImageUrl), UriKind.Relative));
        }

        private void imageRetStatus_Tap(object sender, GestureEventArgs e)
        {
            (App.Current as App).RootFrame.Navigate(new Uri(string.Format("/ViewPicturePage.xaml?url={0}", CurrentStatus.RetweetedStatus.ImageUrl), UriKind.Relative));
        }

        /// <summary>
        /// Dimming to 0.8 gives touch feedback, and ManipulationCompleted restores full opacity.
        /// </summary>
        private void image_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            (sender as Image).Opacity = 0.8;
        }

        private void image_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            (sender as Image).Opacity = 1;
        }
    }
}
