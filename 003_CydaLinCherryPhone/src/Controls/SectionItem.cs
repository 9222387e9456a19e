/*
 * Builds a section row on an 88-pixel canvas holding a cover image, a title and a select-state
 * icon, and lets a tap either open the section or toggle whether it is in the user's sections.
 * Covers load lazily from LoadImages, only for visible rows whose section has no SubSections and
 * no cached image. They come from a resource, from isolated storage, or from a download that is
 * stored locally. Each download task carries the section it was started for, and on completion or
 * failure the result is shown only if the row is still bound to that same section. UpdateData
 * resets the title and image, binds the select icon to IsSelect, and then calls the UpdateBg hook
 * that subclasses override.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Phone.Converters;
using CydaLin.Cherry.Service.Models;
using System.Windows.Media;
using System.Windows.Input;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Framework;
using System;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CydaLin.Cherry.Phone.Helper;
using Image = System.Windows.Controls.Image;

namespace CydaLin.Cherry.Phone.Controls
{
    public class SectionItem : ImageContentControl<Section>
    {

        protected StackPanel Root;

        protected Canvas canvasContent;
        protected Image imageTip;
        protected Image imageSection;

        private Border borderTitle;
        protected TextBlock lblSectionTitle;
        protected Image imageSectionState;


        protected override void BuildUI()
        {
            Root = new StackPanel()
            {
                Width = 480,
                VerticalAlignment=System.Windows.VerticalAlignment.Stretch,
            };

            // The canvas holds every part of the row; Root only wraps it so subclasses can reach
            // canvasContent, as NewsSectionItem does for its background.
            canvasContent = BuildContent();

            Root.Children.Add(canvasContent);

            this.Content = Root;
        }

        private Canvas BuildContent()
        {
            var cav = new Canvas()
            {
                Width = 480,
                Height = 88,
                HorizontalAlignment=System.Windows.HorizontalAlignment.Center
            };

            CherryTiltEffect.SetIsTiltEnabled(cav, true);

            cav.Tap += canvasContent_Tap;

            imageSection = new Image()
            {
                Width = 72,
                Height = 72,
            };

            Canvas.SetTop(imageSection, 9);
            Canvas.SetLeft(imageSection, 24);

            // With the white skin a divider line is drawn at the top of the canvas; with other
            // skins the cover is dimmed to 60% opacity.
            if (App.Settings.IsWhiteSkin())
            {
                imageTip = new Image()
                {
                    Width = 432,
                    Height = 1,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Assets/Images/Generic/Share/share_span_line.png", UriKind.Relative))
                };

                cav.Children.Add(imageTip);
            }
            else
            {
                imageSection.Opacity = 0.6;
            }
            

            // MaxWidth 300 starting at x=112 ends the title by x=412, before the state icon placed
            // at x=420.
            borderTitle = new Border()
            {
                MaxWidth=300
            };

            lblSectionTitle = new TextBlock()
            {
                FontSize = 26,
                Foreground = Application.Current.Resources["CherryMiddleBlackBrush"] as SolidColorBrush,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                FontFamily = (FontFamily)Application.Current.Resources["CherryFontFamilyDefault"],
                FontWeight=(FontWeight)Application.Current.Resources["CherryFontWeightDefault"],

            };

            Canvas.SetLeft(borderTitle, 112);
            Canvas.SetTop(borderTitle, 30);

            borderTitle.Child = lblSectionTitle;

            imageSectionState = new Image()
            {
                Width = 36,
                Height = 36,
                Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(Application.Current.Resources["CherryImageSectionSelect"] as String, UriKind.Relative))
            };

            Canvas.SetLeft(imageSectionState, 420);
            Canvas.SetTop(imageSectionState, 26);

            cav.Children.Add(imageSection);
            cav.Children.Add(borderTitle);
            cav.Children.Add(imageSectionState);

            return cav;
        }

        protected override void LoadImages()
        {
            // A section with SubSections never loads a cover here, so its image keeps whatever
            // UpdateData set.
            if (Data.SubSections != null)
            {
                return;
            }

            if (IsVisible(imageSection) == true && Data.IsImageSmallLoaded == false)
            {
                var url = CydaLin.Cherry.Phone.Helper.SectionHelper.GetSectionCoverLocalSmallImage(Data);

                if (Phone.Helper.ImageHelper.IsResourceImage(url) == true)
                {
                    var b = Phone.Helper.ImageHelper.GetBitmapImage(url);

                    Data.SetSmallImgSource(b);
                    imageSection.Source = b;
                }
                else
                {

                    // State records the section the download was started for, so the handlers can
                    // compare it with the row's Data at completion, when the row may have been
                    // recycled.
                    var task = new Phone.Helper.ImageTask()
                    {
                        State = Data
                    };

                    if (Framework.Phone.IsolatedStorageFileUtils.FileExists(url) == true)
                    {
                        task.DownLoadUrl = url;
                    }
                    else
                    {
                        task.DownLoadUrl = CydaLin.Cherry.Phone.Helper.SectionHelper.GetSectionCoverSmallImage(Data);
                        task.StoreUrl = url;

                    }

                    task.Complated += (sender,e) =>
                    {
                        // The cached image is stored on the section that started the task,
                        // whatever section the row now shows.
                        Section s = task.State as Section;
                        s.SetSmallImgSource(e.DLoadSource);

                        if (s == Data)
                        {
                            if (IsVisible(imageSection) == true)
                            {
                                imageSection.Source = e.DLoadSource;
                                AnimationShow(imageSection,100);
                            }
                        }



                    };


                    // On failure a bundled default image is shown but not saved on the section, so
                    // a later visible bind will try the load again.
                    task.Faild += (sender, e) =>
                    {
                        Section s=(Section)task.State;

                        if (s == Data)
                        {

                            if (IsVisible(imageSection) == true)
                            {
                                BitmapImage defaultImage=new BitmapImage(new Uri("/Assets/Images/Generic/default_small_image.png", UriKind.Relative));
                                imageSection.Source =defaultImage;
                                AnimationShow(imageSection, 100);
                            }
                        }
                    };
                    
                    Phone.Helper.ImageDLoader.DownLoad(task);
                }
            }
        }

        protected override void UpdateData(Section o, Section n)
        {
            lblSectionTitle.Text = Data.Title;

         

            if (Data.IsImageSmallLoaded == true)
            {
                imageSection.Source = Data.ImgSmallSource;
            }
            else
            {
                imageSection.Source = null;
            }

            UpdateSelectState();

            UpdateBg();
        }


        /// <summary>
        /// A one-way binding with IsSelectToImageConverter keeps the icon in step when IsSelect
        /// changes elsewhere, and setting it again on each update points it at the new section.
        /// </summary>
        private void UpdateSelectState()
        {
            Binding bindingSectionSelectState = new Binding("IsSelect");
            bindingSectionSelectState.Source = Data;
            bindingSectionSelectState.Mode = BindingMode.OneWay;
            bindingSectionSelectState.Converter = new IsSelectToImageConverter();

            imageSectionState.SetBinding(Image.SourceProperty, bindingSectionSelectState);
        }

        /// <summary>
        /// Hook called at the end of UpdateData; the base version leaves the background as is.
        /// </summary>
        protected virtual void UpdateBg()
        {

        }

        protected virtual void canvasContent_Tap(object sender, GestureEventArgs e)
        {
            // The position is measured from this control. A tap left of x=300, or on any section
            // with Status 2, opens the section; so x=150 navigates, while x=430 on a Status 1
            // section toggles it.
            if (e.GetPosition(this).X < 300 || Data.Status == 2)
            {
                App.Session.CurrentSection = Data;

                String url = CydaLin.Cherry.Phone.Helper.SectionHelper.GetNavUrl(Data);

                var frame = (Application.Current as App).RootFrame as Frame;
                frame.Navigate(new Uri(url, UriKind.Relative));

            }
            else
            {
                // IsSelect takes the value returned by SetUserSection, and the binding above then
                // updates the icon.
                Data.IsSelect = CydaLin.Cherry.Phone.Helper.UserSectionHelper.Instance.SetUserSection(Data);
            }
        }
    }
}
