using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace CydaLin.Cherry.Controls
{
    /// <summary>
    /// 循环翻页控件及底部工具栏共用的方法
    /// </summary>
    internal static class PagerHelper
    {
        /// <summary>
        /// Rotates the three items so that Items[1] is the centre one again: towards the next item
        /// the first item moves to the end, towards the previous one the last item moves to the front.
        /// </summary>
        public static void Recycle(ItemCollection items, bool isNext)
        {
            if (isNext)
            {
                object first = items[0];
                items.RemoveAt(0);
                items.Add(first);
            }
            else
            {
                object last = items[2];
                items.RemoveAt(2);
                items.Insert(0, last);
            }
        }

        /// <summary>
        /// 平移动画，结束后执行completed
        /// </summary>
        public static void Slide(UIElement element, bool isVertical, double from, double to, int milliseconds, IEasingFunction easing, Action completed)
        {
            element.RenderTransform = new TranslateTransform();

            DoubleAnimation animation = new DoubleAnimation()
            {
                From = from,
                To = to,
                Duration = TimeSpan.FromMilliseconds(milliseconds),
                EasingFunction = easing
            };
            Storyboard.SetTarget(animation, element);
            Storyboard.SetTargetProperty(animation, new PropertyPath(isVertical ? "(UIElement.RenderTransform).(TranslateTransform.Y)" : "(UIElement.RenderTransform).(TranslateTransform.X)"));

            Storyboard board = new Storyboard();
            board.Children.Add(animation);
            board.Completed += (sender, e) => completed();
            board.Begin();
        }
    }
}
