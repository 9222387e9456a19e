/*
 * Builds DoubleAnimation objects already bound to a target element and property, so a caller only
 * has to add them to a Storyboard and start it. The opacity builder takes its timing in
 * milliseconds and adds a start delay. The general builders accept any dependency property and
 * fall back to a cubic ease-out when no easing is given. They either hold the final value or let
 * the property revert when the animation ends. The builders are instance methods reached through
 * the lazily created shared Instance.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace CydaLin.Cherry.Phone.Helper
{
    public class AnimationHelper  
    {
        private static readonly object lockObj = new object();
       
        private static AnimationHelper instance;

        /// <summary>
        /// Creates the single shared helper on first access, and the lock keeps two threads from
        /// each creating one. Every later call also takes the lock and returns the stored object.
        /// </summary>
        public static AnimationHelper Instance
        {
            get
            {
                lock (lockObj)
                {
                    return instance ?? (instance = new AnimationHelper());
                }
            }
        }
        public static void TurnstileAnimation(ItemsControl element)
        {
            var storyboard = new Storyboard();
            storyboard.FillBehavior = FillBehavior.Stop;
            var easingFunction = new ExponentialEase
            {
                Exponent = 6,
                EasingMode = EasingMode.EaseOut
            };
        }


        /// <summary>
        /// 修改控件透明度
        /// </summary>
        /// <param name="element">控件</param>
        /// <param name="from">初始透明度</param>
        /// <param name="to">变成的透明度</param>
        /// <param name="beginTime">延迟时间（毫秒）</param>
        /// <param name="duration">透明度变化过程时间（毫秒）</param>
        public DoubleAnimation CreateOpacityAnimation(FrameworkElement element, 
                                        double from, double to, double beginTime, double duration)
        {
            // No easing function or FillBehavior is set, so the change is linear and keeps the
            // Timeline default of holding the end value. Example: beginTime 200 and duration 300
            // move Opacity from 'from' to 'to' between 200 ms and 500 ms after the storyboard
            // begins.
            var animation = new DoubleAnimation
            {
                /**属性延迟设置*/
                BeginTime = TimeSpan.FromMilliseconds(beginTime),
                /**属性变化时间设置*/
                Duration = TimeSpan.FromMilliseconds(duration),
                /**属性初值设置*/
                From = from,
                /**属性目标值设置*/
                To = to
            };
          
            // 设置targer 属性
            Storyboard.SetTargetProperty(animation, new System.Windows.PropertyPath("Opacity"));
            Storyboard.SetTarget(animation, element);
            return animation;
        }
        /// <summary>
        /// Always holds the end value, so the property keeps 'to' after the duration until the
        /// storyboard is stopped or removed.
        /// </summary>
        public DoubleAnimation CreateAnimation(DependencyObject obj,
                                        DependencyProperty prop,
                                        double from, double to,
                                        double milliseconds, IEasingFunction easing = null)
        {
            if (easing == null)
            {
                easing = new CubicEase() { EasingMode = EasingMode.EaseOut };
            }
            var animation = new DoubleAnimation()
            {
                Duration = new Duration(TimeSpan.FromMilliseconds(milliseconds)),
                From = @from,
                To = to,
                FillBehavior = FillBehavior.HoldEnd,
                EasingFunction = easing
            };
            Storyboard.SetTarget(animation, obj);
            Storyboard.SetTargetProperty(animation, new PropertyPath(prop));
            return animation;
        }

        public DoubleAnimation CreateAnimation(DependencyObject obj,
                                             DependencyProperty prop,
                                             double from, double to,
                                             double milliseconds, bool isHoldEnd, IEasingFunction easing = null)
        {
            if (easing == null)
            {
                easing = new CubicEase() { EasingMode = EasingMode.EaseOut };
            }
            // Same as the overload above except for FillBehavior: with isHoldEnd false, the
            // property returns to its un-animated value once the duration ends.
            var animation = new DoubleAnimation()
            {
                Duration = new Duration(TimeSpan.FromMilliseconds(milliseconds)),
                From = @from,
                To = to,
                FillBehavior = (isHoldEnd) ? FillBehavior.HoldEnd : FillBehavior.Stop,
                EasingFunction = easing
            };
            Storyboard.SetTarget(animation, obj);
            Storyboard.SetTargetProperty(animation, new PropertyPath(prop));
            return animation;
        }




       
    }
}
