/*
 * A swipe pager over three reused items. Manipulation events add up the drag, and on release a
 * flick speed or drag distance picks a direction for Scroll. Scroll raises PreLoadData for the
 * item on the far side and passes the incoming item to PagerHelper.Slide. In the callback it hands
 * over, Items is recycled and ScrollCompleted is raised. isScrolling rejects every Scroll call
 * from the start of a slide until that callback runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CydaLin.Cherry.Controls
{
    /// <summary>
    /// 滑动翻页容器，三项循环使用：Items[0]为上一页，Items[1]为当前页，Items[2]为下一页
    /// </summary>
    public class ScrollContent : ItemsControl
    {
        /// <summary>
        /// 快速滑动的最小速度
        /// </summary>
        private const double FlickVelocity = 800;

        /// <summary>
        /// The duration in milliseconds that each page switch passes to PagerHelper.Slide.
        /// </summary>
        private const int ScrollMilliseconds = 300;

        /// <summary>
        /// A swipe made while a slide is running is dropped, not queued.
        /// </summary>
        private bool isScrolling;
        private Point translation;

        /// <summary>
        /// 切换前引发，sender为被回收的项，需填充切换方向上再下一页的数据
        /// </summary>
        public event EventHandler<PreLoadDataEventArgs> PreLoadData;

        /// <summary>
        /// 切换动画结束后引发
        /// </summary>
        public event EventHandler<ScrollCompletedEventArgs> ScrollCompleted;

        public double DefaultItemHeight { get; set; }

        public double DefaultItemWidth { get; set; }

        public bool IsItemsPanelVertical { get; set; }

        /// <summary>
        /// 为true时不能滑向上一页
        /// </summary>
        public bool IsFirstItem { get; set; }

        /// <summary>
        /// 为true时不能滑向下一页
        /// </summary>
        public bool IsLastItem { get; set; }

        public ScrollContent()
        {
            // The reset means that a manipulation with no delta events reads a zero offset, not
            // the previous drag.
            this.ManipulationStarted += (sender, e) => translation = new Point(0, 0);
            this.ManipulationDelta += (sender, e) => translation = e.CumulativeManipulation.Translation;
            this.ManipulationCompleted += new EventHandler<ManipulationCompletedEventArgs>(ScrollContent_ManipulationCompleted);
        }

        /// <summary>
        /// A flick faster than FlickVelocity moves straight on (TargetNext/TargetPrev); a slower swipe
        /// moves only once it has dragged more than half an item. Up or left means the next item.
        /// </summary>
        private void ScrollContent_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // Vertical example: a Y velocity of -1000 is above 800, so it gives TargetNext. With a
            // velocity of 500 and a drag of -300 on a height of 500, 300 > 250 gives Next, while a
            // drag of 200 leaves the page as it is. With a size of 0, any nonzero drag passes.
            double velocity = IsItemsPanelVertical ? e.FinalVelocities.LinearVelocity.Y : e.FinalVelocities.LinearVelocity.X;
            double offset = IsItemsPanelVertical ? translation.Y : translation.X;
            double size = IsItemsPanelVertical ? DefaultItemHeight : DefaultItemWidth;

            if (Math.Abs(velocity) > FlickVelocity)
            {
                Scroll(velocity < 0 ? Snapping.TargetNext : Snapping.TargetPrev);
            }
            else if (Math.Abs(offset) > size / 2)
            {
                Scroll(offset < 0 ? Snapping.Next : Snapping.Prev);
            }
        }

        /// <summary>
        /// 滑动到下一页或上一页，首页不能向前、末页不能向后
        /// </summary>
        public void Scroll(Snapping snap)
        {
            // The aliases share values, so Left counts as forward and Right as back.
            bool isNext = snap == Snapping.Next || snap == Snapping.TargetNext;
            // A rejected call returns before isScrolling is set, so no event is raised.
            if (isScrolling || (isNext ? IsLastItem : IsFirstItem))
            {
                return;
            }
            isScrolling = true;

            // These are read before the callback recycles Items, so ScrollCompleted reports the
            // items as they stood before the move.
            object oldItem = Items[1];
            object newItem = Items[isNext ? 2 : 0];

            if (PreLoadData != null)
            {
                PreLoadData(Items[isNext ? 0 : 2], new PreLoadDataEventArgs(snap));
            }

            double size = IsItemsPanelVertical ? DefaultItemHeight : DefaultItemWidth;
            // The distance is signed by direction along the chosen axis: a width of 480 gives 480
            // forward and -480 back.
            PagerHelper.Slide((UIElement)newItem, IsItemsPanelVertical, isNext ? size : -size, 0, ScrollMilliseconds, null, () =>
            {
                PagerHelper.Recycle(Items, isNext);
                // This is cleared after Recycle but before ScrollCompleted, so a handler may call
                // Scroll again and sees the recycled Items.
                isScrolling = false;

                if (ScrollCompleted != null)
                {
                    ScrollCompleted(this, new ScrollCompletedEventArgs(oldItem, newItem));
                }
            });
        }
    }
}
