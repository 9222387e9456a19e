/*
 * Renders one recommended Section in one of two modes. UpdateData picks the mode by whether the
 * section has sub-sections. Without sub-sections it shows a row with a small cover, the title and
 * a subscription icon, and LoadImages fetches the cover. With sub-sections it shows a banner that
 * cycles through the sub-sections' covers on a six-second DispatcherTimer. The timer and the
 * current cover index live in the shared SectionCenterVM, so every instance that is hooked up
 * advances the same index; Loaded subscribes this instance's tick handler and Unloaded removes it.
 * Each tick takes the next cover from isolated storage or downloads it, cross-fades two stacked
 * images and recolors the indicator dots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Phone;
using CydaLin.Cherry.Phone.Converters;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Models;
using Image = System.Windows.Controls.Image;

namespace CydaLin.Cherry.Phone.Controls
{
    public class SectionRecommendItem : ImageContentControl<Section>
    {
        #region 变量

        /// <summary>
        /// Cross-fade storyboard, built on the first PlayAnimation call and reused for every later
        /// cover change.
        /// </summary>
        private Storyboard sbImageFadOut;

        /// <summary>
        /// Set when a tick starts a cross-fade and cleared in the storyboard's Completed handler;
        /// ticks that arrive in between return without advancing the index.
        /// </summary>
        private bool isAnimating = false;

        private StackPanel Root;

        private Canvas canvasContent;
        private Image imageTip;
        private Image imageSection;
        private TextBlock lblSectionTitle;
        private Image imageSectionState;

        private Canvas canvasHeader;
        /// <summary>
        /// The two stacked banner images. imageNew is added last and so is drawn on top; it holds
        /// the cover on display, while imageOld receives the incoming cover and fades in beneath
        /// it.
        /// </summary>
        private Image imageNew;
        private Image imageOld;
        /// <summary>
        /// Page indicator dots, one per sub-section, created by the first UpdateEllipse call.
        /// </summary>
        private List<Ellipse> ellipses;
        #endregion

        public SectionRecommendItem()
        {
            // The timer hookup follows the visual tree: the handler is subscribed when the item is
            // shown and removed when it leaves, so an unloaded item no longer reacts to the shared
            // timer.
            Loaded += SectionRecommendItem_Loaded;
            Unloaded += SectionRecommendItem_Unloaded;
        }

        #region 控件事件
        private void SectionRecommendItem_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateTimerPolling();
        }


        private void SectionRecommendItem_Unloaded(object sender, RoutedEventArgs e)
        {
            ReleasePollingTimer();
        }

        #endregion 控件事件

        #region 方法
        /// <summary>
        /// Stacks the banner (B area) above the row (A area). Both are always built, and UpdateData
        /// collapses whichever one does not fit the current data.
        /// </summary>
        protected override void BuildUI()
        {
            //整个栈板
            Root = new StackPanel
            {
                Width = 480,
                VerticalAlignment = VerticalAlignment.Stretch
            };

            //B区
            canvasHeader = BuildHeader();
            //A区
            canvasContent = BuildContent();

            Root.Children.Add(canvasHeader);
            Root.Children.Add(canvasContent);
            Content = Root;
        }


        #region 构建B区
        private Canvas BuildHeader()
        {
            // A Transparent background, unlike no background, makes the empty parts of the canvas
            // hit-testable, so taps anywhere on the banner reach canvasHeader_Tap.
            Canvas canvasHeader = new Canvas
            {
                Width = 480,
                Height = 168,
                Margin = new Thickness(0, 12, 0, 0),
                Background = new SolidColorBrush(Colors.Transparent)
            };
            canvasHeader.Tap += new EventHandler<GestureEventArgs>(canvasHeader_Tap);

            imageOld = new Image
            {
                Width = 480,
                Height = 168,
                Stretch = Stretch.UniformToFill
            };

            imageNew = new Image
            {
                Width = 480,
                Height = 168,
                Stretch = Stretch.UniformToFill
            };


            canvasHeader.Children.Add(imageOld);
            canvasHeader.Children.Add(imageNew);
            return canvasHeader;
        }

        #endregion 构建B区

        #region 构建A区
        private Canvas BuildContent()
        {
            Canvas canvasContent = new Canvas
            {
                Width = 480,
                Height = 88,
                HorizontalAlignment = HorizontalAlignment.Center
            };

            // Tilt feedback covers the whole row, including the subscription icon area that
            // canvasContent_Tap treats separately.
            CherryTiltEffect.SetIsTiltEnabled(canvasContent, true);
            canvasContent.Tap += new EventHandler<GestureEventArgs>(canvasContent_Tap);

            imageSection = new Image
            {
                Width = 72,
                Height = 72
            };
            Canvas.SetTop(imageSection, 9);
            Canvas.SetLeft(imageSection, 24);

            // The white skin gets a 432-pixel separator image with no Canvas offsets, so it sits
            // at the row's top-left. Other skins get no separator and a dimmed cover instead.
            // imageTip therefore stays null outside the white skin, which UpdateBg checks.
            if (App.Settings.IsWhiteSkin())
            {
                imageTip = new Image
                {
                    Width = 432,
                    Height = 1,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Source = new BitmapImage(new Uri(@"/Assets/Images/Generic/Share/share_span_line.png", UriKind.Relative))
                };
                canvasContent.Children.Add(imageTip);
            }
            else
            {
                imageSection.Opacity = 0.6;
            }
            lblSectionTitle = new TextBlock
            {
                FontSize = 26,
                Foreground = Application.Current.Resources["CherryMiddleBlackBrush"] as SolidColorBrush,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                FontFamily = (System.Windows.Media.FontFamily)Application.Current.Resources["CherryFontFamilyDefault"],
                FontWeight = (FontWeight)Application.Current.Resources["CherryFontWeightDefault"]
            };
            // Fixed layout on the 480-wide canvas: cover at x 24, title at x 112, state icon at x
            // 420. The 300-pixel split in canvasContent_Tap relies on the icon lying to the right
            // of that mark.
            Canvas.SetLeft(lblSectionTitle, 112);
            Canvas.SetTop(lblSectionTitle, 30);

            // Its first source comes from a resource; UpdateSelectState later binds Source to the
            // section's IsSelect, which replaces this value.
            imageSectionState = new Image
            {
                Width = 36,
                Height = 36,
                Source = new BitmapImage(new Uri((string)Application.Current.Resources["CherryImageSectionSelect"], UriKind.Relative))
            };
            Canvas.SetLeft(imageSectionState, 420);
            Canvas.SetTop(imageSectionState, 26);

            canvasContent.Children.Add(imageSection);
            canvasContent.Children.Add(lblSectionTitle);
            canvasContent.Children.Add(imageSectionState);
            return canvasContent;
        }

        #region 控件事件
        private void canvasHeader_Tap(object sender, GestureEventArgs e)
        {
            int pollingIndex = ViewModelLocator.Instance.SectionCenterVM.CurrentPollingSectionIndex;
            // The index is stored outside this item, so it is checked against this section's own
            // list before it is used.
            if (Data.SubSections == null || pollingIndex < 0 || pollingIndex >= Data.SubSections.Count)
            {
                return;
            }

            // The shared polling index is used, so a tap opens the sub-section whose cover is
            // currently shown. Before the first tick the index is still -1 and the tap is ignored.
            var section = Data.SubSections[pollingIndex] as Section;
            App.Session.CurrentSection = section;

            var nav_url = SectionHelper.GetNavUrl(section);

            ((App)Application.Current).RootFrame.Navigate(new Uri(nav_url, UriKind.Relative));
        }

        private void canvasContent_Tap(object sender, GestureEventArgs e)
        {
            // Taps left of x 300 (cover and title) open the section. Taps further right, where the
            // state icon sits at x 420, toggle the subscription instead. For example, a tap at x
            // 150 navigates and one at x 430 toggles.
            if (e.GetPosition(this).X < 300)
            {
                App.Session.CurrentSection = Data;

                var nav_url = SectionHelper.GetNavUrl(Data);

                ((App)Application.Current).RootFrame.Navigate(new Uri(nav_url, UriKind.Relative));
                return;
            }
            // The return value of SetUserSection becomes IsSelect, and the OneWay binding set up
            // in UpdateSelectState turns that flag into the icon image.
            Data.IsSelect = UserSectionHelper.Instance.SetUserSection(Data);
        }
        #endregion 控件事件
        #endregion 构建A区




        /// <summary>
        /// Advances the shared index and shows the matching cover. UpdateData also calls this
        /// directly, so the first cover appears without waiting for the timer.
        /// </summary>
        private void timerPolling_Tick(object sender, EventArgs e)
        {
            // With no sub-sections there is nothing to cycle, so this item detaches from the
            // timer.
            if (Data.SubSections == null || Data.SubSections.Count == 0)
            {
                ReleasePollingTimer();
                return;
            }
            if (isAnimating)
            {
                return;
            }

            isAnimating = true;

            int pollingSectionIndex = ViewModelLocator.Instance.SectionCenterVM.CurrentPollingSectionIndex;
            pollingSectionIndex++;
            // Wraps around the list. With 3 sub-sections, index 2 becomes 3 % 3 = 0, and the
            // starting value -1 becomes 0 on the first tick.
            pollingSectionIndex = pollingSectionIndex % (Data.SubSections.Count);

            ViewModelLocator.Instance.SectionCenterVM.CurrentPollingSectionIndex = pollingSectionIndex;

            //显示此图片bmp
            var section = Data.SubSections[pollingSectionIndex];

            // Covers are cached in isolated storage by SectionIdentity, so a cover downloaded once
            // is read locally on later rounds.
            string localUrl = Constants.SectionRecommendCoverDir + Constants.DirectorySeparatorChar + section.SectionIdentity + ".jpg";

            BitmapImage image;
            if (IsolatedStorageFileUtils.FileExists(localUrl))
            {
                image = ImageHelper.GetBitmapImage(localUrl);
            }
            else
            {
                // A loading placeholder is shown at once while the real cover downloads;
                // DownloadImage swaps it for the cover when the download finishes.
                image = new BitmapImage(new Uri("/Assets/Images/Generic/hotthreadloading.png", UriKind.Relative));
                DownloadImage(section, localUrl);
            }

            PlayAnimation(image);

            UpdateEllipse(pollingSectionIndex);
        }

        /// <summary>
        /// Puts the incoming cover into imageOld and fades it in while imageNew fades out. On
        /// completion the cover moves to imageNew at full opacity and imageOld is emptied and
        /// hidden. Both images are then back in their resting state for the next change.
        /// </summary>
        private void PlayAnimation(BitmapSource source)
        {
            imageOld.Source = source;

            if (sbImageFadOut == null)
            {
                sbImageFadOut = new Storyboard();

                sbImageFadOut.Children.Add(AnimationHelper.Instance.CreateOpacityAnimation(imageOld, 0, 1, 0, 1000));
                sbImageFadOut.Children.Add(AnimationHelper.Instance.CreateOpacityAnimation(imageNew, 1, 0, 0, 1000));

                sbImageFadOut.Completed += (sender, e) =>
                {
                    imageOld.Opacity = 0;
                    imageNew.Opacity = 1;
                    imageNew.Source = imageOld.Source;
                    imageOld.Source = null;

                    isAnimating = false;
                };
            }
            sbImageFadOut.Begin();
        }

        private void DownloadImage(Section section, string localUrl)
        {
            // The index is captured when the download starts. The completion handler compares it
            // with the current value and skips the fade if the banner has moved on, so a late
            // download does not replace a newer cover.
            int currentProductIndex = ViewModelLocator.Instance.SectionCenterVM.CurrentPollingSectionIndex;

            ImageTask task = new ImageTask();

            // If the cover is already cached, the loader reads the local file. Otherwise it
            // downloads the avatar at RecommendImageWidth and stores it at localUrl for later
            // ticks. An empty avatar leaves the placeholder in place.
            if (IsolatedStorageFileUtils.FileExists(localUrl))
            {
                task.DownLoadUrl = localUrl;
            }
            else
            {
                if (string.IsNullOrEmpty(section.Avatar))
                {
                    return;
                }
                task.DownLoadUrl = ImageHelper.GetTarget(section.Avatar, ImageHelper.RecommendImageWidth);
                task.StoreUrl = localUrl;
            }

            task.Complated += ((sender, e) =>
            {
                if (currentProductIndex == ViewModelLocator.Instance.SectionCenterVM.CurrentPollingSectionIndex)
                {
                    PlayAnimation(e.DLoadSource);
                }
            });

            ImageDLoader.DownLoad(task);
        }

        /// <summary>
        /// Called when the bound section changes; it uses Data to choose the mode and to reset the
        /// visible parts for the new section.
        /// </summary>
        protected override void UpdateData(Section o, Section n)
        {
            if (Data.SubSections == null)
            {
                //显示小图状态
                canvasHeader.Visibility = Visibility.Collapsed;
                canvasContent.Visibility = Visibility.Visible;

                lblSectionTitle.Text = Data.Title;

                if (Data.IsImageSmallLoaded)
                {
                    imageSection.Source = Data.ImgSmallSource;
                }
                else
                {
                    // Clearing the source keeps an earlier section's cover from showing;
                    // LoadImages fetches this section's cover later.
                    imageSection.Source = null;
                }
                UpdateSelectState();
                UpdateBg();
            }
            else
            {
                // Runs a tick at once when switching from row mode to banner mode, or when no
                // cover has been shown yet (index -1). Without this the banner would stay blank
                // until the first timer tick.
                if (canvasHeader.Visibility == Visibility.Collapsed
                    || ViewModelLocator.Instance.SectionCenterVM.CurrentPollingSectionIndex == -1)    //刚切换到此页面
                {
                    timerPolling_Tick(this, new EventArgs());
                }
                //显示轮询状态
                canvasHeader.Visibility = Visibility.Visible;
                canvasContent.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Removes only this instance's handler; the shared timer itself keeps running.
        /// </summary>
        private void ReleasePollingTimer()
        {
            DispatcherTimer timer = ViewModelLocator.Instance.SectionCenterVM.TimerPolling;
            if (timer != null)
            {
                timer.Tick -= timerPolling_Tick;
            }
        }

        private void UpdateTimerPolling()
        {
            if (Data.SubSections == null || Data.SubSections.Count == 0)
            {
                ReleasePollingTimer();
                return;
            }
            // The timer is created once and shared through SectionCenterVM; later items reuse it.
            if (ViewModelLocator.Instance.SectionCenterVM.TimerPolling == null)
            {
                ViewModelLocator.Instance.SectionCenterVM.TimerPolling = new DispatcherTimer
                {
                    //6.0 seconds  
                    Interval = TimeSpan.FromMilliseconds(6000)
                };
            }

            DispatcherTimer recommendTimer = ViewModelLocator.Instance.SectionCenterVM.TimerPolling;
            // Removing the handler before adding it keeps this instance subscribed at most once,
            // even if Loaded fires again.
            recommendTimer.Tick -= timerPolling_Tick;
            recommendTimer.Tick += timerPolling_Tick;

            if (!recommendTimer.IsEnabled)
            {
                recommendTimer.Start();
            }
        }


        /// <summary>
        /// On the first call, builds the dots from the sub-section count at that moment, placing
        /// dot i at x = 420 + 14i, y = 145 on the banner; for three dots that is x 420, 434 and
        /// 448. Each call then gives the dot at seletedIndex the selected fill and gradient border,
        /// and every other dot the unselected ones.
        /// </summary>
        private void UpdateEllipse(int seletedIndex)
        {
            if (ellipses == null)
            {
                ellipses = new List<Ellipse>();
                for (int i = 0; i < Data.SubSections.Count; i++)
                {
                    var ellipse = new Ellipse()
                    {
                        Width = 8,
                        Height = 8,
                        StrokeThickness = 1
                    };

                    Canvas.SetTop(ellipse, 145);
                    Canvas.SetLeft(ellipse, i * 14 + 420);
                    ellipses.Add(ellipse);

                    canvasHeader.Children.Add(ellipse);
                }
            }
            for (int i = 0; i < ellipses.Count; i++)
            {
                if (i == seletedIndex)
                {
                    ellipses[i].Fill = Application.Current.Resources["CherryPollingSelectFillBrush"] as SolidColorBrush;
                    ellipses[i].Stroke = new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop
                            {
                                Offset = 0,
                                Color = (Color)Application.Current.Resources["CherryPollingUpSelectBorder"]
                            },
                            new GradientStop
                            {
                                Offset = 1,
                                Color = (Color)Application.Current.Resources["CherryPollingDownSelectBorder"]
                            }
                        }
                    };
                }
                else
                {
                    ellipses[i].Fill = Application.Current.Resources["CherryPollingUnSelectFillBrush"] as SolidColorBrush;
                    ellipses[i].Stroke = new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop
                            {
                                Offset = 0,
                                Color = (Color)Application.Current.Resources["CherryPollingUpUnSelectBorder"]
                            },
                            new GradientStop
                            {
                                Offset = 1,
                                Color = (Color)Application.Current.Resources["CherryPollingDownUnSelectBorder"]
                            }
                        }
                    };
                }
            }
        }


        /// <summary>
        /// Fetches the small cover for row mode only, and only while imageSection is visible and
        /// the section has no small image yet.
        /// </summary>
        protected override void LoadImages()
        {
            if (Data.SubSections != null)
            {   //如果是轮询形式的专题，不加载信息
                return;
            }

            if (IsVisible(imageSection))
            {
                if (!Data.IsImageSmallLoaded)
                {
                    string localUrl = SectionHelper.GetSectionCoverLocalSmallImage(Data);
                    {
                        // The section is stored as the task state so the callbacks can tell
                        // whether this control still shows the same section when the download
                        // returns.
                        ImageTask task = new ImageTask
                        {
                            State = Data
                        };

                        if (IsolatedStorageFileUtils.FileExists(localUrl))
                        {
                            task.DownLoadUrl = localUrl;
                        }
                        else
                        {
                            task.DownLoadUrl = SectionHelper.GetSectionCoverSmallImage(Data);
                            task.StoreUrl = localUrl;
                        }

                        task.Complated += ((sender, e) =>
                        {
                            Section section = task.State as Section;
                            // The image is saved on the section even if the control now shows
                            // another one, so the section already has it the next time it is
                            // displayed.
                            section.SetSmallImgSource(e.DLoadSource);
                            if (section == Data && IsVisible(imageSection))
                            {

                                imageSection.Source = e.DLoadSource;
                                AnimationShow(imageSection, 100);
                            }
                        });

                        task.Faild += ((sender, e) =>
                        {
                            Section section = task.State as Section;
                            if (section == Data && IsVisible(imageSection))
                            {
                                // On failure a default image is shown, under the same check for
                                // section and visibility.
                                var bitmap = new BitmapImage(new Uri("/Assets/Images/Generic/default_small_image.png", UriKind.Relative));
                                imageSection.Source = bitmap;
                                AnimationShow(imageSection, 100);
                            }
                        });
                        ImageDLoader.DownLoad(task);
                    }
                }
            }
        }

        /// <summary>
        /// Binds the state icon to IsSelect through IsSelectToImageConverter. Later changes to the
        /// flag, such as the one from canvasContent_Tap, then update the icon without rebuilding
        /// it.
        /// </summary>
        private void UpdateSelectState()
        {
            var binding = new Binding("IsSelect")
            {
                Source = Data,
                Mode = BindingMode.OneWay,
                Converter = new IsSelectToImageConverter()
            };
            imageSectionState.SetBinding(Image.SourceProperty, binding);
        }


        /// <summary>
        /// Uses the section's position in ShowSectionRecommend. Even positions get the deep brush
        /// and odd ones the light brush, giving alternating row shading, and the separator is
        /// hidden at position 1. A section not in the list gives -1, and -1 % 2 is -1, so it gets
        /// the light brush.
        /// </summary>
        private void UpdateBg()
        {
            var index = ViewModelLocator.Instance.SectionCenterVM.ShowSectionRecommend.IndexOf(Data);

            if (imageTip != null)
            {
                imageTip.Visibility = index == 1 ? Visibility.Collapsed : Visibility.Visible;
            }

            if ((index % 2) == 0)
            {
                canvasContent.Background = Application.Current.Resources["CherryShareDeepBrush"] as SolidColorBrush;
            }
            else
            {
                canvasContent.Background = Application.Current.Resources["CherryShareLightBrush"] as SolidColorBrush;
            }
        }

        #endregion 方法

        ~SectionRecommendItem()
        {
        }

    }
}
