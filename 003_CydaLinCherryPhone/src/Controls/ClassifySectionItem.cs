/*
 * Renders one section category as an 88-pixel tappable row with a lazily loaded icon and a title,
 * and opens that category through the section-center view model on tap. ImageContentControl runs
 * LoadImages on load and whenever scrolling stops. LoadImages fetches the icon only when it is on
 * screen and the Section has no small image yet. A fetched image is stored on the Section through
 * SetSmallImgSource, so later UpdateData calls show it without another download. Row backgrounds
 * alternate by the item's position in the category list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Phone.Controls;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service.Models;
using Image = System.Windows.Controls.Image;

namespace CydaLin.Cherry.Phone.Controls
{
    /// <summary>
    /// 分类版面项控件
    /// </summary>
    public class ClassifySectionItem : ImageContentControl<Section>
    {
        ~ClassifySectionItem()
        {
        }

        #region UI

        protected Canvas Root;
        protected Image imageTip;
        protected Image imageSection;
        protected TextBlock lblSectionTitle;

        /// <summary>
        /// 更新背景
        /// </summary>
        private void UpdateBg()
        {
            // If the category list is not loaded yet, the background is left as it is.
            if (ViewModelLocator.Instance.SectionCenterVM.AllSectionClassify == null
                || ViewModelLocator.Instance.SectionCenterVM.AllSectionClassify.Data == null)
            {
                return;
            }

            // Even indexes get the light brush and odd ones the deep brush, so 0 and 2 are light
            // and 1 and 3 are deep. An item missing from the list gives -1, and -1 % 2 is -1 in
            // C#, so it gets the deep brush.
            int index = ViewModelLocator.Instance.SectionCenterVM.AllSectionClassify.Data.IndexOf(this.Data);
            if (index % 2 == 0)
            {
                Root.Background = Application.Current.Resources["CherryShareLightBrush"] as SolidColorBrush;
            }
            else
            {
                Root.Background = Application.Current.Resources["CherryShareDeepBrush"] as SolidColorBrush;
            }
        }

        protected override void BuildUI()
        {
            Root = BuildContent();
            Content = Root;
        }

        private Canvas BuildContent()
        {
            Canvas canvas = new Canvas()
            {
                Width = 480,
                Height = 88,
                HorizontalAlignment = HorizontalAlignment.Center
            };
            CherryTiltEffect.SetIsTiltEnabled(canvas, true);
            canvas.Tap += new EventHandler<GestureEventArgs>(canvasContent_Tap);

            imageSection = new Image()
            {
                Width = 72,
                Height = 72,
            };
            // Top 9 places the 72-pixel icon in the 88-pixel row with 9 pixels above it and 7
            // below.
            Canvas.SetTop(imageSection, 9);
            Canvas.SetLeft(imageSection, 24);            

            // The white skin adds the full-width separator image at the top of the canvas; other
            // skins dim the icon to 60% opacity instead.
            if (App.Settings.IsWhiteSkin())
            {
                imageTip = new Image()
                {
                    Width = 480,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Source = new BitmapImage(new Uri("/Assets/Images/Generic/Share/share_span_line.png", UriKind.Relative))                    
                };
                canvas.Children.Add(imageTip);
            }
            else
            {
                imageSection.Opacity = 0.6;
            }

            lblSectionTitle = new TextBlock()
            {
                FontSize = 26,
                Foreground = Application.Current.Resources["CherryMiddleBlackBrush"] as SolidColorBrush,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                FontFamily = (FontFamily)Application.Current.Resources["CherryFontFamilyDefault"],
                FontWeight = (FontWeight)Application.Current.Resources["CherryFontWeightDefault"]
            };

            Canvas.SetLeft(lblSectionTitle, 112);
            Canvas.SetTop(lblSectionTitle, 30);

            canvas.Children.Add(imageSection);
            canvas.Children.Add(lblSectionTitle);

            return canvas;
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        protected override void UpdateData(Section o, Section n)
        {
            // A small image already stored on the Section is shown at once. Otherwise the source
            // is cleared so a previous Section's icon does not stay, and LoadImages fills it in
            // later.
            lblSectionTitle.Text = Data.Title;
            if (Data.IsImageSmallLoaded)
            {
                imageSection.Source = Data.ImgSmallSource;
            }
            else
            {
                imageSection.Source = null;
            }

            UpdateBg();
        }

        protected override void LoadImages()
        {
            // Nothing is done while the icon is off screen or already stored; the scroll-stop
            // callback tries again.
            if (IsVisible(imageSection) && !Data.IsImageSmallLoaded)
            {
                // This section identity uses a packaged image instead of a download.
                if (Data.SectionIdentity == "-2_-2")
                {
                    BitmapImage mySectionsImage = ImageHelper.GetBitmapImage("/Assets/Images/Generic/SectionCenter/my_sections.png");
                    Data.SetSmallImgSource(mySectionsImage);
                    imageSection.Source = mySectionsImage;
                    return;
                }

                // Without an Avatar URL there is nothing to fetch, so the icon stays empty.
                if (string.IsNullOrEmpty(Data.Avatar))
                {
                    return;
                }
                string storeStr = SectionHelper.GetSectionCoverLocalSmallImage(Data);

                ImageTask task = new ImageTask() { State = Data };

                // A local copy in isolated storage is used when present. Otherwise the remote
                // Avatar is downloaded and StoreUrl tells the loader where to save it.
                if (IsolatedStorageFileUtils.FileExists(storeStr))
                {
                    task.DownLoadUrl = storeStr;
                }
                else
                {
                    task.DownLoadUrl = Data.Avatar;
                    task.StoreUrl = storeStr;
                }
                // The Section travels in task.State, so the image is stored on the Section that
                // asked for it even if this control now shows another one. It is displayed and
                // faded in only if Data is still that Section and the icon is visible.
                task.Complated += (sender, e) =>
                {
                    Section s = task.State as Section;
                    s.SetSmallImgSource(e.DLoadSource);
                    if (s == this.Data && IsVisible(imageSection))
                    {
                        imageSection.Source = e.DLoadSource;
                        AnimationShow(imageSection);
                    }
                };

                ImageDLoader.DownLoad(task);
            }
        }

        protected void canvasContent_Tap(object sender, GestureEventArgs e)
        {
            ViewModelLocator.Instance.SectionCenterVM.GoClassifySectionCommand.Execute(Data);
        }

        #endregion
    }
}
