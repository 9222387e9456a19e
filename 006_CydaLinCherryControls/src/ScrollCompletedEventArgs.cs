/*
 * Holds the pair of items that ScrollContent passes to ScrollCompleted after a slide: the earlier
 * Items[1], and the Items[2] or Items[0] that took its place.
 */
using System;

namespace CydaLin.Cherry.Controls
{
    /// <summary>
    /// 滑动完成事件参数
    /// </summary>
    public class ScrollCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// 移出中间位置的项
        /// </summary>
        public object oldItem;

        /// <summary>
        /// 移入中间位置的项
        /// </summary>
        public object newItem;

        public ScrollCompletedEventArgs(object oldItem, object newItem)
        {
            this.oldItem = oldItem;
            this.newItem = newItem;
        }
    }
}
