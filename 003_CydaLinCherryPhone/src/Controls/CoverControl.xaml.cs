/*
 * Shows a cover screen that cross-fades cover images and slides off to the left to reveal the main
 * page, triggered by a leftward drag, a button, or a one-shot 3-second timer. Progress is tracked
 * in the shared MainVM.CurrentSwitchModel: Cover when settled, CoverDelta during a drag,
 * SwitchingToMainPage or SwitchingToCover while a slide runs, and MainPage once the cover is
 * hidden. Each slide builds a new storyboard in sbCoverPage. Its Completed handler reads the mode
 * to settle the state and raise the matching Complated event, and the slide methods and handlers
 * change the mode under syncSwitchModelLock. A 7-second polling timer refreshes the cover through
 * CoverVM, but only in Cover mode. It is stopped when the main page is reached and restarted on
 * return.
 */
using Microsoft.Phone.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Phone.Helper;
using System.Windows.Threading;

namespace CydaLin.Cherry.Phone.Controls
{
    public partial class CoverControl : UserControl
    {
        public event EventHandler GoCoverPageStartted;
        public event EventHandler GoCoverPageComplated;

        public event EventHandler GoMainPageStarted;
        public event EventHandler GoMainPageComplated;

        /// <summary>
        /// Each raiser checks the event for null, so raising it with no subscribers does nothing.
        /// </summary>
        private void OnGoCoverPageStartted(object sender, EventArgs e)
        {
            if (GoCoverPageStartted != null)
                GoCoverPageStartted(sender, e);
        }
        private void OnGoCoverPageComplated(object sender, EventArgs e)
        {
            if (GoCoverPageComplated != null)
                GoCoverPageComplated(sender, e);

        }

        private void OnGoMainPageStarted(object sender, EventArgs e)
        {
            if (GoMainPageStarted != null)
                GoMainPageStarted(sender, e);
        }

        private void OnGoMainPageComplated(object sender, EventArgs e)
        {
            if (GoMainPageComplated != null)
                GoMainPageComplated(sender, e);
        }

        /// <summary>
        /// This value has two roles: the time for a full-width slide, scaled by the fraction of the
        /// slide left to travel, and, negated, the drag-speed threshold in pixels per second for
        /// committing to the main page.
        /// </summary>
        private const double Milliseconds = 300.0f;

        private DispatcherTimer timerPolling;
        /// <summary>
        /// Stays null when the control is built with isBackFromMainPageContainer, which
        /// StopSwitchTimer tolerates.
        /// </summary>
        private DispatcherTimer timerSwitch;

        /// <summary>
        /// Built on the first PlayAnimation call and reused for every later image change.
        /// </summary>
        private Storyboard sbImageFadOut = null;

        /// <summary>
        /// Holds only the latest slide storyboard, since each slide replaces it, so PauseStoryBoard
        /// and ResetStoryBoard reach only that one.
        /// </summary>
        private Storyboard sbCoverPage = null;

        /// <summary>
        /// Static, so all CoverControl instances serialize on the same lock.
        /// </summary>
        private static readonly object syncSwitchModelLock = new Object();

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="isBackFromMainPageContainer">是否是从MainPageContainer返回，如果是，则不执行动画</param>
        public CoverControl(bool isBackFromMainPageContainer)
        {
            InitializeComponent();

            //加载数据
            LoadCoverData();

            //创建计时器
            InitializePollingTimer();

            // Returning from the main page container parks the cover at TranslateX -480 and skips
            // the auto-switch timer, so the cover does not slide away on its own; the polling
            // timer has already been started either way.
            if (isBackFromMainPageContainer)
            {
                (gridCover.RenderTransform as CompositeTransform).TranslateX = -(480);
                return;
            }
            else
            {
                (gridCover.RenderTransform as CompositeTransform).TranslateX = 0;
            }

            //创建切换计时器
            InitializeSwitchTimer();

        }

        /// <summary>
        /// 加载封面数据与封面图片
        /// 此处活的更新工作主要由CoverVM来完成
        /// </summary>
        private void LoadCoverData()
        {
            // CoverVM loads the status and then calls back, and the callback hands the current
            // image URL to PlayAnimation.
            ViewModelLocator.Instance.CoverVM.LoadCoverStatus(() =>
                {
                    PlayAnimation(ViewModelLocator.Instance.CoverVM.CurrentImageUrl);
                });
        }

        /// <summary>
        /// Static drag state shared by all instances: X is the cumulative horizontal drag, and
        /// StartTime/EndTime bound its duration for the speed check.
        /// </summary>
        private static double X;
        private static DateTime StartTime;
        private static DateTime EndTime;

        private void gridCover_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            X = 0;
            StartTime = DateTime.Now;
        }

        private void gridCover_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            // Drags are ignored once the main page is showing.
            if (ViewModelLocator.Instance.MainVM.CurrentSwitchModel == SwitchModel.MainPage)
                return;

            X = e.CumulativeManipulation.Translation.X;

            // Only leftward (negative) movement moves the cover; a drag back to the right leaves
            // it at its last leftward offset.
            if (X >= 0)
                return;

            lock (syncSwitchModelLock)
            {
                // Pauses any running slide so it does not fight the finger for the transform.
                if (sbCoverPage != null)
                    sbCoverPage.Pause();

                (gridCover.RenderTransform as CompositeTransform).TranslateX = X;

                // CoverDelta marks an active drag, and ManipulationCompleted acts only in this
                // mode.
                ViewModelLocator.Instance.MainVM.CurrentSwitchModel = SwitchModel.CoverDelta;
            }
        }

        private void gridCover_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            if (ViewModelLocator.Instance.MainVM.CurrentSwitchModel != SwitchModel.CoverDelta)
                return;

            lock (syncSwitchModelLock)
            {
                int sign = Math.Sign(-e.FinalVelocities.LinearVelocity.X);

                EndTime = DateTime.Now;
                // This is drag speed in pixels per second: for example, X = -240 over 0.5 s gives
                // -480, which is below -300, so the cover is flung to the main page.
                double distance = X / ((TimeSpan)(EndTime - StartTime)).TotalSeconds;

                double duration = 0;
                double from = 0;
                double to = 0;

                // Commits to the main page on a fast enough leftward fling or when the cover has
                // been dragged more than 100 pixels left; otherwise it springs back to 0.
                if ((distance < -Milliseconds) || ((gridCover.RenderTransform as CompositeTransform).TranslateX < -(100)))
                {
                    // duration is the pixel distance still to travel: with width 480 and
                    // TranslateX -120, 360 remain.
                    duration = gridCover.ActualWidth - Math.Abs((gridCover.RenderTransform as CompositeTransform).TranslateX);
                    from = (gridCover.RenderTransform as CompositeTransform).TranslateX;
                    to = -(gridCover.ActualWidth);
                    ViewModelLocator.Instance.MainVM.CurrentSwitchModel = SwitchModel.SwitchingToMainPage;
                    OnGoMainPageStarted(this, new EventArgs());
                }
                else
                {
                    duration = Math.Abs((gridCover.RenderTransform as CompositeTransform).TranslateX);
                    from = (gridCover.RenderTransform as CompositeTransform).TranslateX;
                    to = 0;
                    ViewModelLocator.Instance.MainVM.CurrentSwitchModel = SwitchModel.SwitchingToCover;
                    OnGoCoverPageStartted(this, new EventArgs());
                }

                // Scales the full-slide time by the fraction of width left, e.g. 300 * 360 / 480 =
                // 225, so a short remaining distance finishes quickly.
                double timeComputed = Milliseconds * (duration / gridCover.ActualWidth);

                // A new storyboard per slide; sbCover_Completed reads the mode set above to learn
                // which way the slide ended.
                sbCoverPage = new Storyboard();

                sbCoverPage.Completed += sbCover_Completed;

                sbCoverPage.Children.Add(AnimationHelper.Instance.CreateAnimation(gridCover.RenderTransform, CompositeTransform.TranslateXProperty, from, to, timeComputed));
                sbCoverPage.Begin();
            }
        }

        /// <summary>
        /// Used by the button and the switch timer, and starts only from settled Cover mode, so
        /// calls during a drag or slide are ignored. Slides from the current offset to one full
        /// width left with a fixed 400 rather than the distance-scaled time used on drag release.
        /// </summary>
        public void AnimationToMainPage()
        {
            lock (syncSwitchModelLock)
            {
                if (ViewModelLocator.Instance.MainVM.CurrentSwitchModel != SwitchModel.Cover)
                    return;

                PauseStoryBoard();

                ViewModelLocator.Instance.MainVM.CurrentSwitchModel = SwitchModel.SwitchingToMainPage;

                double from = (gridCover.RenderTransform as CompositeTransform).TranslateX;
                double to = -(gridCover.ActualWidth);
                double timeComputed = 400;


                sbCoverPage = new Storyboard();

                sbCoverPage.Completed += sbCover_Completed;

                sbCoverPage.Children.Add(AnimationHelper.Instance.CreateAnimation(gridCover.RenderTransform, CompositeTransform.TranslateXProperty, from, to, timeComputed));
                sbCoverPage.Begin();

                OnGoMainPageStarted(this, new EventArgs());

            }
        }

        /// <summary>
        /// Brings the cover back by making it visible and sliding it from -(width - 50) to 0,
        /// without checking the current mode. The time uses width - 50 as the distance: for width
        /// 480, 300 * 430 / 480 = 268.75. Completion goes to sbMainPage_Completed rather than
        /// sbCover_Completed.
        /// </summary>
        public void AnimationToCoverPage()
        {
            PauseStoryBoard();

            lock (syncSwitchModelLock)
            {
                gridCover.Opacity = 1.0f;
                double from = gridCover.ActualWidth - 50;
                double to = -gridCover.ActualWidth + 50;
                double to2 = 0.0f;

                double timeComputed = Milliseconds * (from / gridCover.ActualWidth);

                sbCoverPage = new Storyboard();

                sbCoverPage.Completed += sbMainPage_Completed;

                sbCoverPage.Children.Add(AnimationHelper.Instance.CreateAnimation(gridCover.RenderTransform, CompositeTransform.TranslateXProperty, to, to2, timeComputed));
                sbCoverPage.Begin();

                ViewModelLocator.Instance.MainVM.CurrentSwitchModel = SwitchModel.SwitchingToCover;
                OnGoCoverPageStartted(this, new EventArgs());
            }
        }

        /// <summary>
        /// Stops the auto-switch timer however the slide ended, then settles by mode; if a new drag
        /// has already set CoverDelta, neither branch runs.
        /// </summary>
        private void sbCover_Completed(object sender, EventArgs e)
        {
            StopSwitchTimer();

            lock (syncSwitchModelLock)
            {
                if (ViewModelLocator.Instance.MainVM.CurrentSwitchModel == SwitchModel.SwitchingToCover)
                {
                    ResetToCoverMode();
                    OnGoCoverPageComplated(this, new EventArgs());
                }
                else if (ViewModelLocator.Instance.MainVM.CurrentSwitchModel == SwitchModel.SwitchingToMainPage)
                {
                    ResetToMainPageMode();
                    // Polling matters only on the cover, so it is stopped while the main page is
                    // showing.
                    StopPollingTimer();
                    OnGoMainPageComplated(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Raises GoCoverPageComplated before taking the lock, then settles in Cover mode and
        /// resumes the polling that sbCover_Completed stopped.
        /// </summary>
        private void sbMainPage_Completed(object sender, EventArgs e)
        {
            OnGoCoverPageComplated(this, new EventArgs());

            lock (syncSwitchModelLock)
            {
                ResetToCoverMode();

                StartPollingTimer();
            }
        }

        /// <summary>
        /// Leaves the cover invisible but back at offset 0, so it no longer hides the main page;
        /// AnimationToCoverPage restores opacity before sliding it in.
        /// </summary>
        public void ResetToMainPageMode()
        {
            ViewModelLocator.Instance.MainVM.CurrentSwitchModel = SwitchModel.MainPage;

            gridCover.Opacity = 0.0f;
            (gridCover.RenderTransform as CompositeTransform).TranslateX = 0.0f;
        }

        /// <summary>
        /// The settled cover state, and the only mode in which AnimationToMainPage and the polling
        /// tick act.
        /// </summary>
        public void ResetToCoverMode()
        {
            ViewModelLocator.Instance.MainVM.CurrentSwitchModel = SwitchModel.Cover;

            gridCover.Opacity = 1.0f;
            (gridCover.RenderTransform as CompositeTransform).TranslateX = 0.0f;
        }

        private void btnGoMainPage_Click(object sender, RoutedEventArgs e)
        {
            AnimationToMainPage();
        }

        /// <summary>
        /// Stops and drops the current slide storyboard; the next slide creates a fresh one.
        /// </summary>
        public void ResetStoryBoard()
        {
            if (sbCoverPage != null)
            {
                sbCoverPage.Stop();
                sbCoverPage = null;
            }
        }

        public void PauseStoryBoard()
        {
            if (sbCoverPage != null)
            {
                sbCoverPage.Pause();
            }
        }

        #region 切换计时器
        /// <summary>
        /// One-shot: the tick stops the timer before switching, so the cover slides away once, 3
        /// seconds after construction, unless a finished slide has already stopped the timer.
        /// </summary>
        private void InitializeSwitchTimer()
        {
            timerSwitch = new DispatcherTimer();
            timerSwitch.Interval = TimeSpan.FromMilliseconds(3000);
            timerSwitch.Tick += (sender, e) =>
                {
                    timerSwitch.Stop();

                    AnimationToMainPage();
                };
            timerSwitch.Start();
        }

        public void StopSwitchTimer()
        {
            if (timerSwitch != null)
                if (timerSwitch.IsEnabled)
                    timerSwitch.Stop();
        }

        #endregion

        #region 轮询计时器

        /// <summary>
        /// Started in the constructor in both cases and ticks every 7 seconds until
        /// StopPollingTimer.
        /// </summary>
        private void InitializePollingTimer()
        {
            timerPolling = new DispatcherTimer();
            timerPolling.Interval = TimeSpan.FromMilliseconds(7000);
            timerPolling.Tick += timerPolling_Tick;
            timerPolling.Start();
        }

        public void StartPollingTimer()
        {
            if (timerPolling != null)
                timerPolling.Start();
        }

        public void StopPollingTimer()
        {
            if (timerPolling != null)
                timerPolling.Stop();
        }

        /// <summary>
        /// 轮询计时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void timerPolling_Tick(object sender, EventArgs e)
        {
            // Skips refreshes during drags, during slides and while the main page is showing.
            if (ViewModelLocator.Instance.MainVM.CurrentSwitchModel != SwitchModel.Cover)
                return;

            ViewModelLocator.Instance.CoverVM.UpdateCoverStatus();

            // Only a changed status triggers the image cross-fade.
            if (ViewModelLocator.Instance.CoverVM.HasCoverStatusChanged())
            {
                PlayAnimation(ViewModelLocator.Instance.CoverVM.CurrentImageUrl);
            }
        }

        #endregion

        /// <summary>
        /// Load新图片
        /// </summary>
        /// <param name="imageUrl"></param>
        private void PlayAnimation(string imageUrl)
        {
            // A null URL leaves the current picture in place.
            if (imageUrl == null)
                return;

            // The incoming picture goes into imageOld, while imageNew holds the one currently
            // shown.
            imageOld.Source = ImageHelper.GetBitmapImage(imageUrl);

            if (sbImageFadOut == null)
            {
                sbImageFadOut = new Storyboard();


                // Opacity animations run on both images: 1000 for the incoming one and 2000 for
                // the one being replaced.
                sbImageFadOut.Children.Add(AnimationHelper.Instance.CreateOpacityAnimation(imageOld, 0.0f, 1.0f, 0.0f, 1000));
                sbImageFadOut.Children.Add(AnimationHelper.Instance.CreateOpacityAnimation(imageNew, 1.0f, 0.0f, 0.0f, 2000));

                // Moves the new source into imageNew at full opacity and clears and hides
                // imageOld, restoring the starting layout so the same storyboard can serve the
                // next image.
                sbImageFadOut.Completed += (sender, e) =>
                {
                    imageOld.Opacity = 0.0f;
                    imageNew.Opacity = 1.0f;

                    imageNew.Source = imageOld.Source;
                    imageOld.Source = null;
                };
            }

            sbImageFadOut.Begin();
        }

    }
}
