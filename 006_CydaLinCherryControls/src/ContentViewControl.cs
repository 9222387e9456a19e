using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CydaLin.Cherry.Controls
{
    /// <summary>
    /// 左右翻页的正文容器，三项循环使用，Items[1]为当前显示项
    /// </summary>
    public class ContentViewControl : ItemsControl
    {
        /// <summary>
        /// 切换前引发，sender为即将移入中间位置的项
        /// </summary>
        public event EventHandler<PreLoadDataEventArgs> PreLoadData;

        /// <summary>
        /// 切换动画结束后引发
        /// </summary>
        public event EventHandler<ScrollCompletedEventArgs> ScrollCompleted;

        public IEasingFunction EasingFunction { get; set; }

        /// <summary>
        /// A plain field behind it, because pages read it from worker threads.
        /// </summary>
        public bool IsScrolling
        {
            get { return isScrolling; }
        }
        private volatile bool isScrolling;

        /// <summary>
        /// 滑动到下一项(Left)或上一项(Right)
        /// </summary>
        public void Scroll(Snapping snap, int milliseconds)
        {
            if (isScrolling)
            {
                return;
            }
            isScrolling = true;

            bool isNext = snap == Snapping.Next || snap == Snapping.TargetNext;
            object oldItem = Items[1];
            object newItem = Items[isNext ? 2 : 0];

            if (PreLoadData != null)
            {
                PreLoadData(newItem, new PreLoadDataEventArgs(snap));
            }

            // The incoming item slides in from the side it comes from.
            double width = ActualWidth > 0 ? ActualWidth : 480;
            PagerHelper.Slide((UIElement)newItem, false, isNext ? width : -width, 0, milliseconds, EasingFunction, () =>
            {
                PagerHelper.Recycle(Items, isNext);
                isScrolling = false;

                if (ScrollCompleted != null)
                {
                    ScrollCompleted(this, new ScrollCompletedEventArgs(oldItem, newItem));
                }
            });
        }
    }
}
