/*
 * Renders one item of a status list, which is either the pull-to-refresh header or an article row
 * with a title, time and source, an optional topic badge and an optional thumbnail. BuildUI
 * creates both panels once, and UpdateData switches between them using the status's IsFirst flag
 * and fills in the row. The showImage field, set by UpdateData, tells LoadImages whether a
 * thumbnail is wanted. LoadImages fetches it from the local cache or the network, and the
 * completion handler stores it on the status and shows it only if this control still displays that
 * status.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CydaLin.Cherry.Phone.Converters;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Models;
using System.Windows.Media.Imaging;
using Image = System.Windows.Controls.Image;

namespace CydaLin.Cherry.Phone.Controls
{
    public class StatusTextItem : ImageContentControl<Status>
    {

        #region Views

        Grid Root;
        StackPanel spRefresh;
        Image imageRefreshArrow;
        TextBlock lblRefreshTip;
        
        Grid gridContent;
        TextBlock lblTitle;
        TextBlock lblUserName;
        protected Image imageTopic;
        Border borderImage;
        Image imageCover;
        #endregion

        /// <summary>
        /// Set by UpdateData to true when the status has an image URL and text mode is off.
        /// LoadImages does nothing while it is false.
        /// </summary>
        bool showImage;

        #region 更新数据
        protected override void UpdateData(Status old, Status status)
        {
            
            // A first status acts as the refresh placeholder, so only the header is shown and no
            // row fields are filled.
            if (status.IsFirst)
            {
                spRefresh.Visibility = Visibility.Visible;
                gridContent.Visibility = Visibility.Collapsed;
            }
            else
            {
                spRefresh.Visibility = Visibility.Collapsed;
                gridContent.Visibility = Visibility.Visible;
                string title=string.Empty;
                // The title uses the link title first, then the first 30 characters of Content
                // with no ellipsis, then a fixed fallback text. For example, 45-character content
                // shows its first 30 characters.
                if ( status.LinkContent != null&&!string.IsNullOrEmpty(status.LinkContent.Title))
                {
                    title = status.LinkContent.Title;
                }
                else if (!string.IsNullOrEmpty(status.Content))
                {
                    title = status.Content.Length > 30 ? status.Content.Substring(0, 30) : status.Content;
                }
                else
                {
                    title = "暂无标题";
                }
                lblTitle.Text = title;
                // The foreground is bound to the status's IsRead through StatusIsReadConverter
                // instead of being set here. Each call replaces the previous binding on that
                // property.
                Binding binding = new Binding("IsRead") { Source = Data, Mode = BindingMode.OneWay, Converter = new StatusIsReadConverter() };
                lblTitle.SetBinding(TextBlock.ForegroundProperty, binding);
                // Text mode hides thumbnails even when a URL exists. Clearing showImage here means
                // LoadImages starts no download.
                if (string.IsNullOrEmpty(status.ImageUrl)||App.Settings.Basic.IsEnableTextMode)
                {
                    borderImage.Visibility = Visibility.Collapsed;
                    showImage = false;
                }
                else
                {
                    borderImage.Visibility = Visibility.Visible;
                    // An image already loaded on the status is shown at the full 96 size.
                    // Otherwise a small 24.5 by 19.5 loading image is shown until LoadImages
                    // completes.
                    if (Data.IsImageLoaded)
                    {
                        imageCover.Source = Data.ImgSource;
                        imageCover.Width = 96;
                        imageCover.Height = 96;
                    }
                    else
                    {
                        imageCover.Source =
                            new BitmapImage(new Uri(Application.Current.Resources["CherryImageLoading"].ToString(),UriKind.Relative));
                        imageCover.Width = 24.5;
                        imageCover.Height = 19.5;
                    }
                    showImage = true;
                }
                lblUserName.Text = status.ShowTime + "  " + status.ShowSource;
                // The topic badge appears only when SectionType equals "32".
                if (status.SectionType != null
                    && status.SectionType.Equals("32"))
                {
                    imageTopic.Visibility = Visibility.Visible;
                }
                else
                {
                    imageTopic.Visibility = Visibility.Collapsed;
                }
            }
            
        }
        #endregion

        #region 绘制界面
        protected override void BuildUI()
        {
            // Row 0 holds the refresh header and row 1 holds the article grid; only one of them is
            // visible at a time.
            Root = new Grid()
            {
                Width = 432
            };
            Root.RowDefinitions.Add(new RowDefinition());
            Root.RowDefinitions.Add(new RowDefinition());
            CherryTiltEffect.SetIsTiltEnabled(Root, true);
                spRefresh = BuildRefreshPanel();
                gridContent = BuildGridContent();

                // Visibility is chosen here from Data.IsFirst, so Data must be set before BuildUI
                // runs. UpdateData repeats the same choice when the data changes.
                if (Data.IsFirst)
                {
                    spRefresh.Visibility = Visibility.Visible;
                    gridContent.Visibility = Visibility.Collapsed;
                }
                else
                {
                    spRefresh.Visibility = Visibility.Collapsed;
                    gridContent.Visibility = Visibility.Visible;
                }
                Grid.SetRow(spRefresh, 0);
                Grid.SetRow(gridContent, 1);
                Root.Children.Add(spRefresh);
                Root.Children.Add(gridContent);

            Content = Root;
        }

        /// <summary>
        /// 刷新面板
        /// </summary>
        /// <returns></returns>
        public StackPanel BuildRefreshPanel()
        {
            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;
            panel.HorizontalAlignment = HorizontalAlignment.Center;
            // The -75 top margin pushes the header 75 units above the row's top edge.
            panel.Margin = new Thickness(0, -75, 0, 0);
            imageRefreshArrow = new Image()
            {
                Width = 36,
                Height = 36,
                Margin=new Thickness(0,0,12,0),
                Source = new BitmapImage(new Uri("/Assets/Images/Generic/upA.png", UriKind.Relative)),
            };
            // The text comes from the virtual LoadNewUpTips property, so subclasses change the tip
            // by overriding that property.
            lblRefreshTip = new TextBlock()
            {
                FontSize = (double)Application.Current.Resources["CherryExtraNormalFontSize"],
                Foreground = Application.Current.Resources["CherryRefreshPanelForground"] as SolidColorBrush,
                VerticalAlignment = VerticalAlignment.Center,
                Text = LoadNewUpTips,
            };
            panel.Children.Add(imageRefreshArrow);
            panel.Children.Add(lblRefreshTip);
            return panel;
        }

        /// <summary>
        /// This is the tip shown in the refresh header, and it is read once when the header is
        /// built.
        /// </summary>
        public virtual string LoadNewUpTips
        {
            get
            {
                return "松开可以刷新";
            }
        }

        /// <summary>
        /// 文章列表面板
        /// </summary>
        /// <returns></returns>
        Grid BuildGridContent()
        {
            Grid panel = new Grid()
            {
                Width = 432,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(0, 0, 0, 36),
            };
            panel.RowDefinitions.Add(new RowDefinition());
            panel.RowDefinitions.Add(new RowDefinition());
            // The columns are auto for time and source, star for the topic badge, and auto for the
            // thumbnail. The title spans the first two columns so it can run up to the thumbnail.
            panel.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) });
            panel.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            panel.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) });
            lblTitle = new TextBlock()
            {
                FontSize = (double)Application.Current.Resources["CherryNormalFontSize"],
                MaxWidth = 426,
                TextWrapping = TextWrapping.Wrap,
                HorizontalAlignment = HorizontalAlignment.Left,
            };
            Grid.SetRow(lblTitle, 0);
            Grid.SetColumn(lblTitle, 0);
            Grid.SetColumnSpan(lblTitle,2);
            lblUserName = new TextBlock()
            {
                MaxWidth = 330,
                FontSize = (double)Application.Current.Resources["CherrySmallFontSize"],
                Foreground = Application.Current.Resources["CherryDarkGrayBrush"] as SolidColorBrush,
                Margin=new Thickness(0,12,0,0),
                HorizontalAlignment = HorizontalAlignment.Left,
            };
            Grid.SetRow(lblUserName, 1);
            Grid.SetColumn(lblUserName, 0);

            // The badge sits in the star column just after the time and source text, 12 units to
            // its right.
            imageTopic = new Image()
            {
                Width = 40,
                Height = 18,
                Margin = new Thickness(12, 12, 0, 0),
                Source = new BitmapImage(new Uri(Application.Current.Resources["CherryImageTopic"].ToString(), UriKind.Relative)),
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top
            };
            Grid.SetRow(imageTopic, 1);
            Grid.SetColumn(imageTopic, 1);
            borderImage = new Border()
            {
                BorderThickness = new Thickness(1),
                BorderBrush = Application.Current.Resources["CherryDefaultBorderBrush"] as SolidColorBrush,
                Width = 96,
                Height = 96,
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Top,
            };
            // UniformToFill makes a loaded image fill the 96 square and crops the overflow. The
            // small loading image is sized explicitly in UpdateData instead.
            imageCover = new Image()
            {
                VerticalAlignment= VerticalAlignment.Center,
                HorizontalAlignment= HorizontalAlignment.Center,
                Stretch = Stretch.UniformToFill,
            };

            borderImage.Child = imageCover;
            Grid.SetRow(borderImage, 0);
            Grid.SetRowSpan(borderImage, 2);
            Grid.SetColumn(borderImage, 2);
            panel.Children.Add(lblTitle);
            panel.Children.Add(lblUserName);
            panel.Children.Add(imageTopic);
            panel.Children.Add(borderImage);
            return panel;
        }

        #endregion

        protected override void LoadImages()
        {
            // Loading starts only when the cover is visible, a thumbnail is wanted and the status
            // has no image yet. Without a current section no cache path can be built, so nothing
            // happens.
            if (IsVisible(imageCover) && showImage&&!Data.IsImageLoaded)
            {
                if (App.Session.CurrentSection == null)
                {
                    return;
                }
                // The cache path is the thumbnail directory, a separator and the current section's
                // identity, passed to GetImageStoreUrl together with the image URL.
                string cacheTargetUrl = ImageHelper.GetImageStoreUrl(Service.Constants.StatusesThumbnailDir
                    + Service.Constants.DirectorySeparatorChar
                    + App.Session.CurrentSection.SectionIdentity, Data.ImageUrl);
                // The status travels as State so the completion handler knows which status the
                // image belongs to.
                ImageTask task = new ImageTask() { State=Data };
                // A cached file is read from its own path and gets no StoreUrl. Otherwise the
                // remote image at thumbnail width is requested and saved to the cache path.
                if (IsolatedStorageFileUtils.FileExists(cacheTargetUrl))
                {
                    task.DownLoadUrl = cacheTargetUrl;
                }
                else
                {
                    task.DownLoadUrl = ImageHelper.GetTarget(Data.ImageUrl, ImageHelper.ThumbnailImageWidth);
                    task.StoreUrl = cacheTargetUrl;
                }
                task.Complated += task_Complated;
                ImageDLoader.DownLoad(task);
            }
        }

        void task_Complated(object sender, DLoadComplateEventArgs e)
        {
            ImageTask task = sender as ImageTask;
            Status status = task.State as Status;
            // The image is kept on the status even if this control has moved on, so a later
            // UpdateData for that status shows it at once through IsImageLoaded.
            status.SetImgSource(e.DLoadSource as BitmapSource);
            // The cover is updated only if it is still visible and the control is still bound to
            // the same status. It is then set to the full 96 size and AnimationShow runs with 100.
            if (IsVisible(imageCover)&&Data.Equals(status))
            {
                imageCover.Source = e.DLoadSource as BitmapSource;
                imageCover.Width = 96;
                imageCover.Height = 96;

                AnimationShow(imageCover, 100);
            }
        }
    }
}
