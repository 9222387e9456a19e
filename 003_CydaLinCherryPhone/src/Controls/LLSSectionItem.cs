/*
 * Shows one section as a row inside a LongListSelector, with a small cover image and a title, and
 * tapping the row runs the main view model's section select command with the row's Section. Cover
 * images load lazily. When the row is loaded, and each time the list's "ScrollStates" visual state
 * group moves to a state other than "Scrolling", the row checks whether its image lies within the
 * page height. If it does, the row uses the image already cached on the Section, loads a resource
 * image, or queues an ImageTask that reads isolated storage or downloads and stores the file. The
 * loaded image is saved on the Section through SetSmallImgSource, so a recycled row bound to the
 * same section can reuse it without loading it again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service.Models;
using System.Linq;
using Microsoft.Phone.Controls;
using Image = System.Windows.Controls.Image;

namespace CydaLin.Cherry.Phone.Controls
{
    public class LLSSectionItem : ObservableBaseControl<Section>
    {

        /// <summary>
        /// Scroll state group of the parent list's template; kept so Unloaded can detach the
        /// handler that Loaded attached.
        /// </summary>
        private VisualStateGroup llsScrollStatesGroup;

        /// <summary>
        /// Parent list, found on Loaded and cleared on Unloaded; IsVisible measures positions
        /// against it.
        /// </summary>
        private LongListSelector lls;

        private StackPanel Root;

        private Border borderSectionSmall;
        private Image imageSectionSmall;
        private TextBlock lblSectionTitle;

        public LLSSectionItem()
        {
            Loaded += LLSSectionItem_Loaded;
            Unloaded += LLSSectionItem_Unloaded;
        }

        protected override void BuildUI()
        {

            Root = new StackPanel()
            {
                Orientation = System.Windows.Controls.Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Width = 456,
                Margin = new Thickness(0, 0, 0, 12)
            };

            // The tap handler sits on the control itself, so the whole row, not only Root,
            // forwards the tap.
            Tap += LLSSectionItem_Tap;

            CherryTiltEffect.SetIsTiltEnabled(Root, true);

            borderSectionSmall = new Border()
            {
                Width = 72,
                Height = 72,
                BorderBrush = Application.Current.Resources["CherryDefaultBorderBrush"] as SolidColorBrush,
                BorderThickness = new Thickness(1)
            };

            imageSectionSmall = new Image()
            {
                Width = 72,
                Height = 72,
                Stretch = Stretch.Uniform
            };

            borderSectionSmall.Child = imageSectionSmall;


            lblSectionTitle = new TextBlock()
            {
                FontSize = 26,
                Foreground = Application.Current.Resources["CherryDarkGrayBrush"] as SolidColorBrush,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                Margin = new Thickness(48, 0, 0, 0),
                Width = 350
            };

            Root.Children.Add(borderSectionSmall);
            Root.Children.Add(lblSectionTitle);

            this.Content = Root;
        }

        void LLSSectionItem_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ViewModelLocator.Instance.MainVM.SectionSelectCommand.Execute(Data);
        }

        /// <summary>
        /// Only the new section is read; the image is either the section's cached source or cleared
        /// to null, so a recycled row never keeps the previous section's cover while the new one
        /// loads.
        /// </summary>
        protected override void UpdateData(Section t, Section newSection)
        {
            lblSectionTitle.Text = newSection.Title;
           
            if (newSection.IsImageSmallLoaded == true)
            {
                imageSectionSmall.Source = newSection.ImgSmallSource;
            }
            else
            {
                imageSectionSmall.Source = null;
            }

        }

        /// <summary>
        /// Does nothing while the image lies outside the viewport. A visible row either starts a
        /// load or, when the section already holds an image that this row has not shown yet, copies
        /// that source over.
        /// </summary>
        protected void LoadImages()
        {
            if (IsVisible(imageSectionSmall) == true)
            {
                if (Data.IsImageSmallLoaded == false)
                {
                    LoadSectionImage(Data);
                }
                else
                {
                    if (imageSectionSmall.Source == null)
                    {
                        imageSectionSmall.Source = Data.ImgSmallSource;
                    }
                }
            }
        }

        /// <summary>
        /// The local small-image path decides the source: a resource image is decoded at once, a
        /// file already in isolated storage is read from there, and otherwise the remote cover is
        /// downloaded and stored at that local path.
        /// </summary>
        private void LoadSectionImage(Section section)
        {

            String url = Phone.Helper.SectionHelper.GetSectionCoverLocalSmallImage(section);

            if (Phone.Helper.ImageHelper.IsResourceImage(url) == true)
            {
                var b = Phone.Helper.ImageHelper.GetBitmapImage(url);

                section.SetSmallImgSource(b);
                imageSectionSmall.Source = b;

            }
            else
            {
                var task = new Phone.Helper.ImageTask();


                if (Framework.Phone.IsolatedStorageFileUtils.FileExists(url) == true)
                {
                    task.DownLoadUrl = url;
                }
                else
                {
                    task.DownLoadUrl = Phone.Helper.SectionHelper.GetSectionCoverSmallImage(Data);
                    task.StoreUrl = url;

                }
                // Runs after the load finishes. The section gets the image even if the row has
                // scrolled away, so the next bind can reuse it.
                task.Complated += (sender, e) =>
                {

                    section.SetSmallImgSource(e.DLoadSource);
                    if (IsVisible(imageSectionSmall) == true)
                    {

                        // The row may have been recycled to another section while the download
                        // ran; the image is applied only when the cover path still matches the
                        // path of the row's current section.
                        if (String.Equals(url, Phone.Helper.SectionHelper.GetSectionCoverLocalSmallImage(Data)))
                        {

                            imageSectionSmall.Source = e.DLoadSource;

                            // Fades the image from opacity 0 to 1 using a one-off storyboard.
                            var sb = new System.Windows.Media.Animation.Storyboard();
                            sb.Children.Add(Helper.AnimationHelper.Instance.CreateOpacityAnimation(imageSectionSmall, 0, 1, 0, 100));
                            sb.Begin();

                        }

                    }
                };

                Phone.Helper.ImageDLoader.DownLoad(task);
            }
        }

        /// <summary>
        /// Clearing lls makes the next Loaded look up the list again and attach the scroll handler
        /// again, so an item that is unloaded and reloaded keeps exactly one subscription.
        /// </summary>
        void LLSSectionItem_Unloaded(object sender, RoutedEventArgs e)
        {
            lls = null;

            if (llsScrollStatesGroup != null)
            {
                // Removing through a new delegate still works, because delegates compare equal
                // when they share a target and a method.
                llsScrollStatesGroup.CurrentStateChanged -= new EventHandler<VisualStateChangedEventArgs>(llsVisualStateGroup_CurrentStateChanging);
            }

        }

        void LLSSectionItem_Loaded(object sender, RoutedEventArgs e)
        {
            if (lls == null)
            {
                // Takes the first LongListSelector that the Ancestors enumeration yields; the
                // visibility test and the scroll hook both depend on it.
                lls = this.Ancestors<LongListSelector>().ToList().FirstOrDefault() as LongListSelector;
                HookScrollingEvents();
            }

            LoadImages();
        }

        /// <summary>
        /// Maps the image's top-left corner into list coordinates and counts the image as visible
        /// when any part of its height overlaps 0 up to CurrentPageHeight. Example with a 72-high
        /// image: top at -50 gives a bottom edge at 22, which is visible, while top at -80 gives
        /// -8, which is not.
        /// </summary>
        private bool IsVisible(Image image)
        {
            var transform = this.imageSectionSmall.TransformToVisual(lls);
            var startPoint = transform.Transform(new Point(0, 0));

            var endPoint = startPoint.Y + imageSectionSmall.ActualHeight;

            if (endPoint > 0 && startPoint.Y < MultiResolutionChooser.Instance.CurrentPageHeight)
            {
                return true;
            }

            return false;

        }

        private void HookScrollingEvents()
        {
            if (lls != null)
            {
                // The ScrollStates group is looked up on the list's first visual child, the root
                // of its template.
                var o = VisualTreeHelper.GetChild(lls, 0) as FrameworkElement;

                //get the visual state group called "ScrollStates"
                llsScrollStatesGroup = o.GetVisualStateGroup("ScrollStates");

                //register to listen for changes from it
                if (llsScrollStatesGroup != null)
                {
                    llsScrollStatesGroup.CurrentStateChanged += new EventHandler<VisualStateChangedEventArgs>(llsVisualStateGroup_CurrentStateChanging);
                }

            }

        }

        private void llsVisualStateGroup_CurrentStateChanging(object sender, VisualStateChangedEventArgs e)
        {
            // Any state other than "Scrolling" triggers a load, so images are fetched only once
            // the list settles and not for rows that fly past during a scroll.
            bool isScrolling = e.NewState.Name == "Scrolling";

            if (isScrolling == false)
            {
                LoadImages();
            }

        }

        ~LLSSectionItem()
        {
        }
    }
}
