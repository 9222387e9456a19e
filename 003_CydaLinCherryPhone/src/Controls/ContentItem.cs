/*
 * Renders one HtmlItem of an article as a header (title, time and a text-to-speech play button), a
 * text paragraph, an image or a "view original" footer. BuildUI creates every element once and
 * stacks all four sections. UpdateData then shows only the section that matches the item's Type
 * and fills it in, moving the PropertyChanged subscription from the old item to the new one.
 * LoadImages shows an image item's bitmap from a local file, or starts a download that reuses a
 * cached copy in isolated storage when there is one. task_Complated stores the bitmap on the item
 * and shows it only while this control is still bound to that item.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using System.IO.IsolatedStorage;
using CydaLin.Cherry.Framework.Phone;
using System.ComponentModel;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone.Core;

namespace CydaLin.Cherry.Phone.Controls
{
    /// <summary>
    /// The control is rebound from one item to another, so every branch of UpdateData sets the
    /// visibility of all four sections instead of relying on the state left by the previous item.
    /// </summary>
    public class ContentItem : ImageContentControl<HtmlItem>
    {
        #region UI Fields

        /// <summary>
        /// Holds the sections in a fixed order: header, content, image, footer. Its bottom margin
        /// equals the current font size setting.
        /// </summary>
        private StackPanel Root;

        private Grid gridHeader;
        private Rectangle rectTip;
        private TextBlock lblTitle;
        private Grid gridTimeAndTTSPlay;  //显示时间，播放按钮的容器
        private TextBlock lblTime;
        private Image imageTips;
        private Image imageTTSPlay;

        private TextBlock lblContent;

        private Border borderImage;
        private Image image;

        private Border borderOriginalArticle;
        private TextBlock lblOriginalArticleTip;
        #endregion UI Fields

        /// <summary>
        /// Only the Unloaded handler is attached here; the UI is built in BuildUI and the data is
        /// bound in UpdateData.
        /// </summary>
        public ContentItem()
        {
            Unloaded += item_Unloaded;
        }

        protected override void BuildUI()
        {
            Root = new StackPanel()
            {
                Width = 432,
                Margin = new Thickness(24, 0, 0, App.Settings.GetFontSize()),
            };

            #region Header

            gridHeader = new Grid()
            {
                Margin = new Thickness(0, 24, 0, 0)
            };
            // Row 0 holds the tip bar and the title, and row 1 holds the time and the play row.
            // Column 0 is sized to the 7-wide bar plus its margins, and the star column gives the
            // title the rest of the width to wrap in.
            gridHeader.RowDefinitions.Add(new RowDefinition());
            gridHeader.RowDefinitions.Add(new RowDefinition());
            gridHeader.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) });
            gridHeader.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            this.rectTip = new Rectangle()
            {
                Width = 7,
                Fill = Application.Current.Resources["CherryTitleTipBrush"] as SolidColorBrush,
                Margin = new Thickness(1, 0, 18, 0)
            };
            Grid.SetRow(this.rectTip, 0);
            Grid.SetColumn(this.rectTip, 0);

            this.lblTitle = new TextBlock()
            {
                TextWrapping = TextWrapping.Wrap,
                Foreground = Application.Current.Resources["CherryArticleTitleBrush"] as SolidColorBrush,
                FontSize = 36,
                FontFamily = new FontFamily(App.Settings.GetFontFamily()),
                FontWeight = App.Settings.GetFontWeight(),
            };
            Grid.SetRow(this.lblTitle, 0);
            Grid.SetColumn(this.lblTitle, 1);

            this.gridTimeAndTTSPlay = new Grid();
            // The whole row receives the tap, and the handler works out from the X position
            // whether the play area was hit.
            this.gridTimeAndTTSPlay.Tap += new EventHandler<GestureEventArgs>(gridTimeAndTTSPlay_Tap);
            Grid.SetRow(this.gridTimeAndTTSPlay, 1);
            Grid.SetColumnSpan(this.gridTimeAndTTSPlay, 2);

            this.lblTime = new TextBlock()
            {
                Height = 30,
                FontSize = 22,
                Margin = new Thickness(0, 26, 0, 0),
                Foreground = Application.Current.Resources["CherryArticleTimeBrush"] as SolidColorBrush,
                FontFamily = new FontFamily(App.Settings.GetFontFamily()),
                FontWeight = App.Settings.GetFontWeight(),
            };

            // Starts collapsed; UpdateData makes it visible for header items while the
            // IsShowTTSPlayTips setting is on.
            this.imageTips = new Image()
            {
                Width = 89,
                Height = 36,
                Margin = new Thickness(0, 0, 42, 0),
                Visibility = Visibility.Collapsed,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                VerticalAlignment = System.Windows.VerticalAlignment.Bottom,
                Source = new BitmapImage(new Uri("/Assets/Images/Generic/TTSPlay/tts_play_tips.png", UriKind.Relative))
            };

            // Starts with the same image as the Stop and Pause states, so a header looks idle
            // until UpdateTTSPlayState runs.
            this.imageTTSPlay = new Image()
            {
                Width = 36,
                Height = 36,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                VerticalAlignment = System.Windows.VerticalAlignment.Bottom,
                Source = new BitmapImage(new Uri(Application.Current.Resources["CherryImageTTSPlayPauseOrStop"] as string, UriKind.Relative))
            };

            // All three children share the grid's single cell and overlap. The tip image's right
            // margin of 42 places it just left of the 36-wide play button, and the time text sits
            // at the left.
            this.gridTimeAndTTSPlay.Children.Add(this.lblTime);
            this.gridTimeAndTTSPlay.Children.Add(this.imageTips);
            this.gridTimeAndTTSPlay.Children.Add(this.imageTTSPlay);

            gridHeader.Children.Add(this.rectTip);
            gridHeader.Children.Add(this.lblTitle);
            gridHeader.Children.Add(this.gridTimeAndTTSPlay);

            #endregion Header

            #region Content

            this.lblContent = new TextBlock()
            {
                Width = 432,
                TextWrapping = TextWrapping.Wrap,
                LineHeight = App.Settings.GetFontSize() * 1.8,  //行间距
                FontSize = App.Settings.GetFontSize(),
                Foreground = Application.Current.Resources["CherryStatusContentBrush"] as SolidColorBrush,
                FontFamily = new FontFamily(App.Settings.GetFontFamily()),
                FontWeight = App.Settings.GetFontWeight(),
            };

            #endregion Content

            #region Image

            // Height is capped at 600 while the width stays at the 432 column width; the image
            // inside stretches uniformly and is centred.
            borderImage = new Border()
            {
                Width = 432,
                MaxHeight = 600,
                BorderThickness = new Thickness(1),
                BorderBrush = Application.Current.Resources["CherryDefaultBorderBrush"] as SolidColorBrush,
                Background = Application.Current.Resources["CherryStatusImageFillBrush"] as SolidColorBrush,
            };

            image = new Image()
            {
                Stretch = System.Windows.Media.Stretch.Uniform,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
            };
            borderImage.Child = image;
            borderImage.Tap += new EventHandler<GestureEventArgs>(borderImage_Tap);
            // Started and Completed form a pair that dims the border to 0.8 opacity while it is
            // pressed and then restores it.
            borderImage.ManipulationStarted += new EventHandler<ManipulationStartedEventArgs>(borderImage_ManipulationStarted);
            borderImage.ManipulationCompleted += new EventHandler<ManipulationCompletedEventArgs>(borderImage_ManipulationCompleted);

            #endregion Image

            #region Origianl Article

            borderOriginalArticle = new Border()
            {
                Width = 432,
                Height = 62,
                Margin = new Thickness(0, 0, 0, 24),
                Background = Application.Current.Resources["CherryGoOriginalBackBrush"] as SolidColorBrush,
                BorderThickness = new Thickness(0),
            };

            lblOriginalArticleTip = new TextBlock()
            {
                Foreground = Application.Current.Resources["CherryGoOriginalForeBrush"] as SolidColorBrush,
                Text = "查看原文",// "View the original Article",
                FontSize = App.Settings.GetFontSize(),
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                FontFamily = new FontFamily(App.Settings.GetFontFamily()),
                FontWeight = App.Settings.GetFontWeight(),
            };
            borderOriginalArticle.Child = lblOriginalArticleTip;
            borderOriginalArticle.Tap += new EventHandler<GestureEventArgs>(borderOriginalArticle_Tap);
            borderOriginalArticle.ManipulationStarted += new EventHandler<ManipulationStartedEventArgs>(borderOriginalArticle_ManipulationStarted);
            borderOriginalArticle.ManipulationCompleted += new EventHandler<ManipulationCompletedEventArgs>(borderOriginalArticle_ManipulationCompleted);

            #endregion Origianl Article

            #region 组合在一起

            Root.Children.Add(this.gridHeader);
            Root.Children.Add(this.lblContent);
            Root.Children.Add(this.borderImage);
            Root.Children.Add(this.borderOriginalArticle);

            this.Content = Root;
            #endregion 组合在一起
        }

        private void gridTimeAndTTSPlay_Tap(object sender, GestureEventArgs e)
        {
            // Root starts 24 to the right of this control and is 432 wide. The right-aligned
            // 36-wide play button therefore spans X 420 to 456, and the tip image spans about 325
            // to 414. Taps past 300 hit either of them, while taps on the time text at the left do
            // nothing.
            if (e.GetPosition(this).X > 300)
            {
                // The first tap in the play area hides the tip and saves the setting, so later
                // UpdateData calls leave the tip collapsed.
                if (App.Settings.Rest.IsShowTTSPlayTips)
                {
                    imageTips.Visibility = Visibility.Collapsed;
                    App.Settings.Rest.IsShowTTSPlayTips = false;
                    App.Settings.Persist();
                }

                // Reading is started through the shared content view model, not through this item.
                // The button image changes later through the item's PlayState notifications.
                ViewModelLocator.Instance.ContentVM.TTSPlay();
            }
        }

        private void borderImage_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            borderImage.Opacity = 1;
        }

        private void borderImage_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            borderImage.Opacity = 0.8D;
        }

        private void borderImage_Tap(object sender, GestureEventArgs e)
        {
            // Only image items open the picture viewer. The Url is URL-encoded so it survives as a
            // single query-string value.
            if (this.Data.Type == HtmlItemType.ImgLable)
            {
                //记录事件
                StatisticsContext.LogEvent(StatisticsContext.EventDetailsOnViewRawPhoto);

                (App.Current as App).RootFrame.Navigate(new Uri(string.Format("/ViewPicturePage.xaml?url={0}", System.Net.HttpUtility.UrlEncode(this.Data.Url)), UriKind.Relative));
            }
        }

        private void borderOriginalArticle_Tap(object sender, GestureEventArgs e)
        {
            // Opens the item's Url in the phone's web browser.
            PhoneTaskHelper.ShowWebBrowserTask(this.Data.Url);  //在线显示原文
        }

        private void borderOriginalArticle_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            borderOriginalArticle.Opacity = 1;
        }

        private void borderOriginalArticle_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            borderOriginalArticle.Opacity = 0.8D;
        }


        #region 图片加载

        protected override void LoadImages()
        {
            // Loads an image only for image items whose IsVisible check on the border passes and
            // whose image is not yet loaded. An already loaded image is shown directly by
            // UpdateData.
            if (this.Data.Type == HtmlItemType.ImgLable)
            {
                if (this.IsVisible(borderImage) && !this.Data.IsImageLoaded)
                {
                    if (App.Session.CurrentSection == null)  //若没有提交文章，关闭文章再打开，此时获取其中的图片要取消，防止报错（尤其是在设计器状态）
                        return;
                    //若图片是本地
                    if (ImageHelper.IsLocalImage(Data.Url))
                    {
                        // A local image is loaded at once and replaces the loading placeholder's
                        // layout (49 wide with 110 margins) with the full 432 width.
                        BitmapImage img = ImageHelper.GetBitmapImage(Data.Url);
                        image.Width = 432;
                        image.Margin = new Thickness(0);
                        image.Source = img;
                        this.AnimationShow(image, 100);
                    }
                    else
                    {
                        // The cache path is built from the originals directory, the current
                        // section's identity and the image Url, so the same Url under different
                        // sections has separate cache files.
                        string finalImageUrl = ImageHelper.GetImageStoreUrl(Constants.StatusesOriginalDir + Constants.DirectorySeparatorChar + App.Session.CurrentSection.SectionIdentity, this.Data.Url);

                        // State carries the item, so the completion handler knows which item the
                        // bitmap belongs to even if this control has been rebound since.
                        Helper.ImageTask task = new ImageTask() { State = this.Data };
                        // On a cache hit the task loads from the cached path and has no StoreUrl.
                        // Otherwise it fetches the target returned by GetTarget for
                        // ContentImageWidth and is given the cache path as StoreUrl.
                        if (IsolatedStorageFileUtils.FileExists(finalImageUrl))
                        {
                            task.DownLoadUrl = finalImageUrl;
                        }
                        else
                        {
                            string target = ImageHelper.GetTarget(this.Data.Url, ImageHelper.ContentImageWidth);
                            task.DownLoadUrl = target;
                            task.StoreUrl = finalImageUrl;
                        }

                        // The handler is attached before DownLoad is called, so a completion
                        // raised during that call is still caught.
                        task.Complated += new DownLoadCompleted(task_Complated);
                        Helper.ImageDLoader.DownLoad(task);
                    }

                }
            }
        }

        void task_Complated(object sender, DLoadComplateEventArgs e)
        {
            // The bitmap is stored on the item even when the control has moved on, so rebinding to
            // that item later shows it without another load.
            HtmlItem item = (sender as Helper.ImageTask).State as HtmlItem;

            BitmapImage dLoadSource = e.DLoadSource;
            item.SetImgSource(dLoadSource);

            // The bitmap is shown only when this control still displays the same item and its
            // IsVisible check passes. This keeps a late download from overwriting a different
            // item's image.
            if (this.Data == item && this.IsVisible(borderImage))
            {
                image.Width = 432;
                image.Margin = new Thickness(0);
                image.Source = dLoadSource;
                this.AnimationShow(image, 100);
            }
        }

        #endregion 图片加载

        #region 绑定数据

        /// <summary>
        /// n is used without a null check, so it must not be null. The branches below read
        /// this.Data rather than n.
        /// </summary>
        protected override void UpdateData(HtmlItem o, HtmlItem n)
        {
            //解除原事件绑定
            if (o != null)
            {
                // Removing a newly created delegate works because delegates compare equal by
                // target and method, which detaches the handler added for the old item.
                o.PropertyChanged -= new PropertyChangedEventHandler(Data_PropertyChanged);
            }
            //事件绑定
            n.PropertyChanged += new PropertyChangedEventHandler(Data_PropertyChanged);

            if (this.Data.Type == HtmlItemType.Header)
            {
                #region 文章头部

                // Sets the play button from the item's current PlayState, because no change
                // notification may arrive for a state that was set before binding.
                UpdateTTSPlayState();

                this.gridHeader.Visibility = Visibility.Visible;
                this.lblContent.Visibility = Visibility.Collapsed;
                this.borderImage.Visibility = Visibility.Collapsed;
                this.borderOriginalArticle.Visibility = Visibility.Collapsed;

                if (App.Settings.Rest.IsShowTTSPlayTips)  //判断是否显示朗读提示信息
                {
                    this.imageTips.Visibility = Visibility.Visible;
                }
                else
                {
                    this.imageTips.Visibility = Visibility.Collapsed;
                }

                // A header item needs at least two TextItems: the title at index 0 and the time at
                // index 1.
                this.lblTitle.Text = this.Data.TextItems[0].Text;
                this.lblTime.Text = this.Data.TextItems[1].Text;

                #endregion 文章头部
            }
            else if (this.Data.Type == HtmlItemType.GoOrginal)
            {
                #region 文章Footer

                this.gridHeader.Visibility = Visibility.Collapsed;
                this.lblContent.Visibility = Visibility.Collapsed;
                this.borderImage.Visibility = Visibility.Collapsed;
                this.borderOriginalArticle.Visibility = Visibility.Visible;

                #endregion 文章Footer
            }
            else if (this.Data.Type == HtmlItemType.ImgLable)
            {
                #region 图片

                this.gridHeader.Visibility = Visibility.Collapsed;
                this.lblContent.Visibility = Visibility.Collapsed;
                this.borderOriginalArticle.Visibility = Visibility.Collapsed;
                borderImage.Visibility = Visibility.Visible;

                if (Data.IsImageLoaded)
                {
                    image.Width = 432;
                    image.Margin = new Thickness(0);
                    image.Source = this.Data.ImgSource;
                }
                else
                {
                    // The placeholder is a 49-wide loading image with 110 of margin above and
                    // below, which keeps roughly the space of a picture until LoadImages or
                    // task_Complated replaces it.
                    image.Width = 49;
                    image.Margin = new Thickness(0, 110, 0, 110);
                    image.Source = Application.Current.Resources["CherryImageSourceLoading"] as BitmapImage;
                }

                #endregion 图片
            }
            else
            {
                #region 文本

                this.gridHeader.Visibility = Visibility.Collapsed;
                this.lblContent.Visibility = Visibility.Visible;
                this.borderOriginalArticle.Visibility = Visibility.Collapsed;
                this.borderImage.Visibility = Visibility.Collapsed;

                // Any other type is treated as text. All TextItems are joined with no separator,
                // and an item with no TextItems shows empty text.
                StringBuilder txt = new StringBuilder();
                for (int i = 0; i < this.Data.TextItems.Count; i++)
                {
                    txt.Append(this.Data.TextItems[i].Text);
                }
                this.lblContent.Text = txt.ToString();

                #endregion 文本
            }
        }

        private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only PlayState changes matter, and only for header items, since only the header
            // shows the play button.
            if (e.PropertyName != "PlayState") 
                return;
            if (this.Data.Type != HtmlItemType.Header) 
                return;
            UpdateTTSPlayState();
        }
        
        private void UpdateTTSPlayState()
        { 
            // Initializing shows the running image but turns off hit testing on the button. The
            // other states turn it back on. A state not listed leaves the button unchanged.
            switch (this.Data.PlayState)
            {
                case TTS.TTSPlayState.Stop:
                    this.imageTTSPlay.IsHitTestVisible = true;
                    this.imageTTSPlay.Source = new BitmapImage(new Uri(Application.Current.Resources["CherryImageTTSPlayPauseOrStop"] as string, UriKind.Relative));
                    break;
                case TTS.TTSPlayState.Initializing:
                    this.imageTTSPlay.IsHitTestVisible = false;
                    this.imageTTSPlay.Source = new BitmapImage(new Uri(Application.Current.Resources["CherryImageTTSPlayRunning"] as string, UriKind.Relative));
                    break;
                case TTS.TTSPlayState.Running:
                    this.imageTTSPlay.IsHitTestVisible = true;
                    this.imageTTSPlay.Source = new BitmapImage(new Uri(Application.Current.Resources["CherryImageTTSPlayRunning"] as string, UriKind.Relative));
                    break;
                case TTS.TTSPlayState.Pause:
                    this.imageTTSPlay.IsHitTestVisible = true;
                    this.imageTTSPlay.Source = new BitmapImage(new Uri(Application.Current.Resources["CherryImageTTSPlayPauseOrStop"] as string, UriKind.Relative));
                    break;
            }
        }

        private void item_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches from the item bound at unload time; Data can be null if the control never
            // received an item.
            if (this.Data != null)
            {
                this.Data.PropertyChanged -= new PropertyChangedEventHandler(Data_PropertyChanged);
            }
        }
        #endregion 绑定数据
    }
}
