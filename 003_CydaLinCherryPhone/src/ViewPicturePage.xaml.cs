/*
 * Shows one picture full-screen and forwards touch gestures to a GestureTransform wrapped around
 * the page's transform. Horizontal flicks faster than the threshold ask ViewPictureVM to move to
 * the next or previous picture, and a slide plays only when that move succeeds. Two Image elements
 * take turns: imageOld is loaded with the new picture and crossfaded against imageNew, and when
 * the storyboard ends imageNew takes over the source. The starting URL comes from saved tombstone
 * state or the "url" query string, and the current URL is saved again on deactivation. Handlers on
 * the app-wide service and the shared view model stay attached until the page leaves the journal.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Phone.Core;
using System.Windows.Navigation;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Framework.Phone;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using CydaLin.Cherry.Phone.Models;

namespace CydaLin.Cherry.Phone
{
    public partial class ViewPicturePage : PhoneApplicationPage
    {        
        /// <summary>
        /// Flick speed threshold, compared against HorizontalVelocity in both directions in
        /// OnFlick.
        /// </summary>
        private const int velocity = 1000;
        GestureTransform gestureTransform;
        /// <summary>
        /// OnNavigatedTo runs again when the user comes back to this page, so this flag limits
        /// view-model initialization to one run per page instance.
        /// </summary>
        bool isInitialized;

        public ViewPicturePage()
        {
            InitializeComponent();
            this.MaskPanel.DataContext = App.Settings;
            gestureTransform = new GestureTransform(this.transform);

            this.OrientationChanged += new EventHandler<OrientationChangedEventArgs>(ViewPicturePage_OrientationChanged);

            viewPictureBottomBar.ShareClick += new EventHandler<RoutedEventArgs>(viewPictureBottomBar_ShareClick);
            viewPictureBottomBar.SaveClick += new EventHandler<RoutedEventArgs>(viewPictureBottomBar_SaveClick);
            viewPictureBottomBar.TurnLeftClick += new EventHandler<RoutedEventArgs>(viewPictureBottomBar_TurnLeftClick);
            viewPictureBottomBar.TurnRightClick += new EventHandler<RoutedEventArgs>(viewPictureBottomBar_TurnRightClick);

            // Both subscriptions are on long-lived objects, so they keep this page referenced
            // until OnRemovedFromJournal removes them.
            PhoneApplicationService.Current.Deactivated += new EventHandler<DeactivatedEventArgs>(Current_Deactivated);
            ViewModelLocator.Instance.ViewPictureVM.LoadImageComplate += new EventHandler(ViewPictureVM_LoadImageComplate);
        }

        private void Current_Deactivated(object sender, DeactivatedEventArgs e)
        {
            // Saved under the same key that OnNavigatedTo reads first, so a resumed page reopens
            // the picture that was showing.
            Tombstoning.Save("ViewPictureUrl", ViewModelLocator.Instance.ViewPictureVM.CurrentOriginalImageUrl);
        }

        private void ViewPictureVM_LoadImageComplate(object sender, System.EventArgs e)
        {
            // "Load" plays only the crossfade, with no slide.
            this.PlayAnimation("Load");
        }

        private void ViewPicturePage_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            // Landscape sets the bottom bar to 802 and the mask to 800; portrait sets 482 and 480,
            // keeping the bar two units wider than the mask.
            switch (e.Orientation)
            {
                case PageOrientation.Landscape:
                case PageOrientation.LandscapeLeft:
                case PageOrientation.LandscapeRight:
                    this.bottomBar.Width = 802;
                    this.MaskPanel.Width = 800;
                    break;
                case PageOrientation.Portrait:
                case PageOrientation.PortraitUp:
                case PageOrientation.PortraitDown:
                    this.bottomBar.Width = 482;
                    this.MaskPanel.Width = 480;
                    break;
            }
        }

        private void viewPictureBottomBar_TurnRightClick(object sender, RoutedEventArgs e)
        {
            gestureTransform.RotateRight();
            bottomBar.Hide();
        }

        private void viewPictureBottomBar_TurnLeftClick(object sender, RoutedEventArgs e)
        {
            gestureTransform.RotateLeft();
            bottomBar.Hide();
        }

        private void viewPictureBottomBar_SaveClick(object sender, RoutedEventArgs e)
        {
            // imageNew holds the displayed picture once each transition completes, so this saves
            // what the user currently sees.
            CommonUtils.SaveImageToAlbum(this.imageNew.Source as System.Windows.Media.Imaging.BitmapImage);
            bottomBar.Hide();
        }

        /// <summary>
        /// Records whether the share panel was the last content put in the bottom bar's tip area,
        /// which lets a second tap close it.
        /// </summary>
        bool isSharePanelShow;
        CydaLin.Cherry.Phone.Controls.SharePanel shareControl;
        private void viewPictureBottomBar_ShareClick(object sender, RoutedEventArgs e)
        {
            // Closing needs both flags; otherwise a fresh SharePanel is built on every tap.
            if (isSharePanelShow && bottomBar.IsShowTipPanel)
            {
                isSharePanelShow = false;
                bottomBar.SetTipContent(null);
            }
            else
            {
                isSharePanelShow = true;
                // Both URLs are captured when the panel opens, so a later flick to another picture
                // does not change what this panel shares.
                var shareImage = ViewModelLocator.Instance.ViewPictureVM.CurrentOriginalImageUrl;
                var showImage = ViewModelLocator.Instance.ViewPictureVM.CurrentLocalUrl;

                // Example: if the current status's LinkContent counts as article-type, the panel
                // opens as PhotoArticle; otherwise it stays PhotoNoArticle.
                ShareSourceType shareType = ShareSourceType.PhotoNoArticle;
                if (CommonUtils.IsArticleType(App.Session.CurrentStatus.LinkContent))
                {
                    shareType = ShareSourceType.PhotoArticle;
                }
                shareControl = new CydaLin.Cherry.Phone.Controls.SharePanel(shareType);
                shareControl.GoShare += (s, _e) =>
                {
                    bottomBar.Hide();
                    // The "more" choice navigates away and skips InitializeShareState.
                    if (_e.IsGoMoreShare)
                    {
                        NavigationService.Navigate(new Uri("/MoreSharePage.xaml", UriKind.Relative));
                        return;
                    }
                    ViewModelLocator.Instance.ShareVM.InitializeShareState(shareImage, showImage);
                };
                bottomBar.SetTipContent(shareControl);
            }
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            ImageDLoader.ClearTask(0);

            base.OnNavigatedFrom(e);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if (!isInitialized)
            {
                isInitialized = true;
                // A saved tombstone URL takes precedence over the query string. The query value is
                // used as given.
                var strUrl = Tombstoning.Load<string>("ViewPictureUrl");
                // With no saved URL and no "url" key, Initialize receives null.
                if (strUrl == null && this.NavigationContext.QueryString.Keys.Contains("url"))
                {
                    strUrl = this.NavigationContext.QueryString["url"];
                }
                ViewModelLocator.Instance.ViewPictureVM.Initialize(strUrl);
            }

            // Logged on every arrival, not just the first.
            StatisticsContext.LogPageView();

            base.OnNavigatedTo(e);
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // With the bar expanded, Back only collapses it and cancels navigation; a second press
            // leaves the page.
            if (this.bottomBar.State == BottomBarState.ShowAll || this.bottomBar.State == BottomBarState.ShowAllPlus)
            {
                bottomBar.Hide();
                e.Cancel = true;
            }
            else
            {
                base.OnBackKeyPress(e);
            }
        }

        protected override void OnRemovedFromJournal(System.Windows.Navigation.JournalEntryRemovedEventArgs e)
        {
            // A new delegate for the same instance and method compares equal to the one added, so
            // these removals detach the original handlers.
            PhoneApplicationService.Current.Deactivated -= new EventHandler<DeactivatedEventArgs>(Current_Deactivated);
            ViewModelLocator.Instance.ViewPictureVM.LoadImageComplate -= new EventHandler(ViewPictureVM_LoadImageComplate);
            base.OnRemovedFromJournal(e);
        }

        private void OnTap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            gestureTransform.TapAction();
        }

        private void OnDoubleTap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            gestureTransform.DoubleTapAction();
        }

        private void OnHold(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            gestureTransform.HoldAction();
        }

        private void OnDragDelta(object sender, DragDeltaGestureEventArgs e)
        {
            gestureTransform.DragDeltaAction(e);
        }

        private void OnPinchStarted(object sender, PinchStartedGestureEventArgs e)
        {
            gestureTransform.PinchStartedAction();
        }

        private void OnPinchDelta(object sender, PinchGestureEventArgs e)
        {
            gestureTransform.PinchDeltaAction(e);
        }

        private void OnFlick(object sender, FlickGestureEventArgs e)
        {
            gestureTransform.FlickAction(e);

            switch (e.Direction)
            {
                case System.Windows.Controls.Orientation.Horizontal:
                    // Example: HorizontalVelocity -1500 is below -1000, so the view model moves to
                    // the next picture and slides left; +1500 moves back; -800 does nothing beyond
                    // FlickAction. Vertical flicks only reach gestureTransform.
                    if (e.HorizontalVelocity < -1 * velocity)
                    {
                        if (ViewModelLocator.Instance.ViewPictureVM.MoveToNext())
                        {
                            PlayAnimation("SlideLeft");
                        }
                    }
                    else if (e.HorizontalVelocity > velocity)
                    {
                        if (ViewModelLocator.Instance.ViewPictureVM.MoveToPrev())
                        {
                            PlayAnimation("SlideRight");
                        }
                    }
                    break;
            }
        }

        void PlayAnimation(string type)
        {
            // With no local image loaded there is nothing to crossfade to, so no animation runs.
            if (ViewModelLocator.Instance.ViewPictureVM.CurrentLocalUrl == null)
                return;

            imageOld.Source = null;
            imageOld.Source = ImageHelper.GetBitmapImage(ViewModelLocator.Instance.ViewPictureVM.CurrentLocalUrl);

            Storyboard board = new Storyboard();
            board.Children.Add(AnimationHelper.Instance.CreateOpacityAnimation(imageOld, 0, 1, 0, 600));
            board.Children.Add(AnimationHelper.Instance.CreateOpacityAnimation(imageNew, 1, 0, 0, 600));
            switch (type)
            {
                case "Load":
                    break;
                case "SlideLeft":
                    board.Children.Add(CreateSlideAnimatiom(ContentPanel, 200, 0));
                    break;
                case "SlideRight":
                    board.Children.Add(CreateSlideAnimatiom(ContentPanel, -200, 0));
                    break;
                // An unknown type returns before Begin, leaving imageOld already loaded with the
                // new source but never faded in.
                default:
                    return;
            }

            // Resetting the opacities and handing imageOld's source to imageNew hides imageOld
            // again, ready for the next transition.
            board.Completed += (e1, e2) =>
            {
                imageOld.Opacity = 0;
                imageNew.Opacity = 1;
                imageNew.Source = imageOld.Source;
            };
            board.Begin();
        }

        private DoubleAnimationUsingKeyFrames CreateSlideAnimatiom(FrameworkElement element, double from, double to)
        {
            // Each call replaces ContentPanel's RenderTransform with a fresh TranslateTransform,
            // which the property path below requires; any earlier transform on it is discarded.
            element.RenderTransform = new TranslateTransform();

            DoubleAnimationUsingKeyFrames ani = new DoubleAnimationUsingKeyFrames();
            EasingDoubleKeyFrame f = new EasingDoubleKeyFrame();
            // The frames run from 0 to 0.5 seconds, easing out with exponent 6. Example: SlideLeft
            // moves ContentPanel from X=200 back to 0, so the new picture enters from the right.
            f.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(00));
            f.Value = from;
            EasingDoubleKeyFrame t = new EasingDoubleKeyFrame();
            t.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5));
            t.Value = to;
            t.EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut, Exponent = 6 };
            ani.KeyFrames.Add(f);
            ani.KeyFrames.Add(t);
            Storyboard.SetTargetProperty(ani, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            Storyboard.SetTarget(ani, element);
            return ani;
        }
        
        private void PhoneApplicationPage_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            var orginal = e.ManipulationContainer;
            // Touches that start inside the bottom bar are left to the bar's own controls; a touch
            // anywhere else collapses an expanded bar.
            if (bottomBar.Descendants().Contains(orginal))
                return;

            if (bottomBar.State == BottomBarState.ShowAll || bottomBar.State == BottomBarState.ShowAllPlus)
            {
                bottomBar.Hide();
            }
        }
    }
}
