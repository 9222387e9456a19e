/*
 * Base for list items that load images lazily, waiting until the item is on screen and its
 * ScrollViewer has stopped scrolling. On Loaded it finds the nearest ScrollViewer ancestor,
 * subscribes to the ScrollStates visual state group of that viewer's template, and calls
 * LoadImages. Each later change out of the Scrolling state calls LoadImages again. Subclasses
 * override LoadImages and call IsVisible to check whether an element lies within the viewer's
 * height; fade-in and image-URL helpers are also provided.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Phone.Helper;
using Microsoft.Phone.Controls;

namespace CydaLin.Cherry.Phone.Controls
{
    /// <summary>
    /// 支持图片内容的控件，具备滚动时暂停读取功能
    /// </summary>
    /// <typeparam name="T">指定可绑定属性的类型</typeparam>
    public abstract class ImageContentControl<T> : ObservableBaseControl<T>
        where T : class, INotifyPropertyChanged
    {
        /// <summary>
        /// These names come from the ScrollViewer template. If a template lacks them, no scroll
        /// events arrive and images load only on Loaded.
        /// </summary>
        private const string ScrollingVisualStateName = "Scrolling";
        private const string ScrollingVisualStateGroupName = "ScrollStates";

        /// <summary>
        /// 用于判断的滚动视图
        /// </summary>
        protected ScrollViewer scrollViewer;

        private VisualStateGroup scrollViewerVisualStateGroup;

        /// <summary>
        /// 是否处于滚动状态
        /// </summary>
        protected bool IsScrolling { get; set; }

        protected ImageContentControl()
        {
            Loaded += ImageContentControl_Loaded;
        }

        /// <summary>
        /// 设置滚动监听
        /// </summary>
        private void HookScrollingEvents()
        {
            // In the designer there is no live template to hook.
            if (System.ComponentModel.DesignerProperties.IsInDesignTool)
            {
                return;
            }

            FrameworkElement scrollViewerTemplateRoot = null;

            try
            {
                // The template root is the first visual child. GetChild throws when there is no
                // child or scrollViewer is null; the exception is caught and hooking ends.
                scrollViewerTemplateRoot = (VisualTreeHelper.GetChild(this.scrollViewer, 0) as FrameworkElement);
            }
            catch (Exception)
            {               
            }
                       
            if (scrollViewerTemplateRoot == null)
            {
                return;
            }

            this.scrollViewerVisualStateGroup = scrollViewerTemplateRoot.GetVisualStateGroup(ScrollingVisualStateGroupName);

            // It's possible that this will happen if you mess with the template
            if (this.scrollViewerVisualStateGroup != null)
            {
                this.scrollViewerVisualStateGroup.CurrentStateChanged += new EventHandler<VisualStateChangedEventArgs>(this.scrollViewerVisualStateGroup_CurrentStateChanging);
            }
        }

        /// <summary>
        /// 状态改变时
        /// </summary>
        private void scrollViewerVisualStateGroup_CurrentStateChanging(object sender, VisualStateChangedEventArgs e)
        {
            // Any state other than Scrolling counts as stopped.
            this.IsScrolling = e.NewState.Name == ScrollingVisualStateName;
            this.ScrollingStateChanged(this.IsScrolling);
        }

        /// <summary>
        /// 滚动状态改变时执行，子控件需重写
        /// </summary>
        /// <param name="isScrolling">当前是否处于滚动状态</param>
        protected virtual void ScrollingStateChanged(bool isScrolling)
        {
            // Nothing loads while scrolling; once stopped, LoadImages checks visibility again.
            if (isScrolling) return;

            LoadImages();
        }

        /// <summary>
        /// 加载图片
        /// </summary>
        protected virtual void LoadImages() { }   

        /// <summary>
        /// 判断UI是否可见
        /// </summary>
        protected virtual bool IsVisible(FrameworkElement img)
        {
            // With no ScrollViewer, or one with zero height, everything counts as visible so
            // images still load.
            if (scrollViewer == null || scrollViewer.ActualHeight == 0)
            {
                return true;
            }

            try
            {
                // An element that has not been laid out yet counts as hidden.
                if (img == null || this.ActualWidth == 0 || this.ActualHeight == 0 || (img.ActualHeight == 0 && img.ActualWidth == 0))
                {
                    return false;
                }

                var transformToVisual = img.TransformToVisual(this.scrollViewer);
                var topLeft1 = transformToVisual.Transform(new Point(0, 0));
                var topLeft2 = transformToVisual.Transform(new Point(img.ActualWidth, img.ActualHeight));

                // Only the vertical position matters: the element is visible if it overlaps 0 to
                // the viewer height. For example, top -30 with height 64 gives bottom 34 > 0, so
                // it is visible. An exception from TransformToVisual gives false.
                var top = topLeft1.Y;
                var bottom = top + img.ActualHeight;

                var height = scrollViewer.ActualHeight;

                if (bottom > 0 && top < height)
                {
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// 判断 image 中的图片是否是对应 url 的图片
        /// </summary>
        protected bool IsImageLoaded(Image image, string imageUrl)
        {            
            // A null Image counts as loaded, so callers skip it.
            if (image == null)
            {
                return true;
            }

            // Not loaded yet
            if (image.Source == null || !GetUrlOfImage(image).Equals(imageUrl))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取当前图片源 Uri
        /// </summary>
        protected string GetUrlOfImage(Image image)
        {
            if (image == null)
            {
                return string.Empty;
            }

            BitmapImage bi = image.Source as BitmapImage;

            if (bi != null && bi.UriSource != null && bi.UriSource.IsAbsoluteUri)
            {
                // AbsolutePath drops the scheme, host and query, so the comparison is against the
                // path only; non-BitmapImage or relative sources give an empty string.
                return bi.UriSource.AbsolutePath;
            }

            return string.Empty;
        }

        #region Animation

        /// <summary>
        /// 加载时事件
        /// </summary>
        private void ImageContentControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The ScrollViewer is looked up and hooked only while none has been found, so later
            // Loaded events do not subscribe again.
            if (scrollViewer == null)
            {
                scrollViewer = this.GetParent<ScrollViewer>();
                HookScrollingEvents();
            }

            LoadImages();            
        }

        /// <summary>
        /// 淡入动画
        /// </summary>
        protected virtual void AnimationShow(FrameworkElement element,double duration = 100)
        {
            var sb = new Storyboard();

            // The animation is built through AnimationHelper with the given duration and started
            // at once.
            sb.Children.Add(AnimationHelper.Instance.CreateOpacityAnimation(element, 0, 1, 0, duration));

            sb.Begin();
        }

        #endregion
    }
}
