/*
 * Adds pull-to-refresh and load-more behaviour to a ListBox through two attached ICommand
 * properties. Setting either one to a non-null value subscribes the list's Loaded and Unloaded
 * handlers. On Loaded, the first ScrollViewer in the list's visual tree gets mouse handlers that
 * share a start position, a start scroll offset and a moved flag. When the finger leaves after
 * moving, a drag of more than 30 downward at the top runs LoadLastestCommand, and a drag of more
 * than 30 upward at the bottom runs LoadMoreCommand.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace CydaLin.Cherry.Framework.Utils
{
    public class UpdateAndLoadMoreHelper
    {
        /// <summary>
        /// Load最新 Command 属性
        /// </summary>
        public static readonly DependencyProperty LoadLastestCommandProperty = DependencyProperty.RegisterAttached(
            "LoadLastestCommand", typeof(ICommand), typeof(ListBox), new PropertyMetadata((sender, e) =>
                {
                    ListBox lb = sender as ListBox;
                    // Only a non-null new value wires the list; setting the property back to null
                    // leaves any existing subscriptions as they are.
                    if (lb != null && e.NewValue != null)
                    {
                        // Removing before adding keeps exactly one subscription per list, even
                        // when both properties are set or the value is set again.
                        lb.Loaded -= lb_Loaded;
                        lb.Unloaded -= lb_Unloaded;
                        lb.Loaded += lb_Loaded;
                        lb.Unloaded += lb_Unloaded;
                    }
                }));

        private static void lb_Loaded(object sender, RoutedEventArgs e)
        {
            ListBox lb = sender as ListBox;
            if (lb != null)
            {
                // A depth-first search of the visual tree returns the ScrollViewer from the list's
                // template, or null if none is found.
                ScrollViewer sv = FindElementRecursive(lb, typeof(ScrollViewer)) as ScrollViewer;
                PhoneApplicationFrame frame = Application.Current.RootVisual as PhoneApplicationFrame;
                // Pointer positions are measured relative to the page, so they stay comparable
                // while the list content scrolls.
                var page = frame.FindChild<PhoneApplicationPage>();

                if (sv != null)
                {
                    // These locals are captured by the three handlers below, so each ScrollViewer
                    // keeps its own drag state.
                    double startOffset = 0;
                    double reletiveOffset = 0;
                    bool hasMove = false;
                    double actualOffset = 0;

                    sv.MouseEnter += (sender_, e_) =>
                        {
                            // Recording the start point and the scroll offset here is what
                            // MouseMove measures against; clearing hasMove lets a plain tap be
                            // ignored.
                            startOffset = e_.GetPosition(page).Y;
                            reletiveOffset = sv.VerticalOffset;
                            hasMove = false;
                        };
                    sv.MouseMove += (sender_, e_) =>
                    {
                        hasMove = true;
                        // Positive means the finger moved down and negative means it moved up,
                        // less what the list scrolled meanwhile. For example, a start of 100, a
                        // position of 150 and no scrolling give 50, which is a pull-down.
                        actualOffset = e_.GetPosition(page).Y - startOffset - (reletiveOffset - sv.VerticalOffset);
                    };

                    sv.MouseLeave += (s, ex) =>
                        {
                            // A touch that enters and leaves without any movement triggers neither
                            // command.
                            if (!hasMove)
                                return;
                           
                            if(sv!=null)
                            {
                                // Pull-down case: for example, actualOffset 50 with VerticalOffset
                                // 0 passes both tests, but actualOffset 50 with VerticalOffset 10
                                // does not, because the list is not at its top.
                                if (actualOffset > 30 && sv.VerticalOffset <= 2)
                                {
                                    // Shrink 大于30 就刷新最新数据
                                    ICommand cmdLast = GetLoadLastestCommand(lb);
                                    if (cmdLast != null)
                                    {
                                        cmdLast.Execute(null);
                                    }
                                }
                                else if (actualOffset < -30 && (sv.VerticalOffset + 2) > sv.ScrollableHeight)
                                {
                                    // Pull-up case at the bottom: with ScrollableHeight 800 and
                                    // VerticalOffset 799, the sum 801 exceeds 800, so a drag of
                                    // -40 runs LoadMoreCommand.
                                    ICommand cmd = GetLoadMoreCommand(lb);
                                    if (cmd != null)
                                    {
                                        cmd.Execute(null);
                                    }
                                }
                            }
                           
                        };
                }
            }
        }

        /// <summary>
        /// 设置 Load最新 Command
        /// </summary>
        public static void SetLoadLastestCommand(ListBox element, ICommand value)
        {
            element.SetValue(LoadLastestCommandProperty, value);
        }

        /// <summary>
        /// 获取 Load最新 Command
        /// </summary>
        public static ICommand GetLoadLastestCommand(ListBox element)
        {
            // Returns null when the property was never set, because the metadata supplies no
            // default value.
            return (ICommand)element.GetValue(LoadLastestCommandProperty);
        }

        /// <summary>
        /// Load更多 Command 属性
        /// </summary>
        public static readonly DependencyProperty LoadMoreCommandProperty = DependencyProperty.RegisterAttached(
            "LoadMoreCommand", typeof(ICommand), typeof(ListBox), new PropertyMetadata((sender, e) =>
                {
                    ListBox lb = sender as ListBox;
                    if (lb != null && e.NewValue != null)
                    {
                        lb.Loaded -= lb_Loaded;
                        lb.Unloaded -= lb_Unloaded;
                        lb.Loaded += lb_Loaded;
                        lb.Unloaded += lb_Unloaded;
                    }
                }));

        /// <summary>
        /// After this runs, Loaded no longer calls lb_Loaded for this list unless one of the
        /// command properties is set again to a non-null value.
        /// </summary>
        private static void lb_Unloaded(object sender, RoutedEventArgs e)
        {
            ListBox lb = sender as ListBox;
            lb.Loaded -= lb_Loaded;
            lb.Unloaded -= lb_Unloaded;
        }

        /// <summary>
        /// 设置 Load更多 Command
        /// </summary>
        public static void SetLoadMoreCommand(ListBox element, ICommand value)
        {
            element.SetValue(LoadMoreCommandProperty, value);
        }

        /// <summary>
        /// 获取 Load更多 Command
        /// </summary>
        public static ICommand GetLoadMoreCommand(ListBox element)
        {
            return (ICommand)element.GetValue(LoadMoreCommandProperty);
        }

        #region Utility methods

        /// <summary>
        /// Pre-order depth-first search: each child is tested before its own subtree, and the first
        /// match found is returned; the result is null when nothing matches.
        /// </summary>
        private static UIElement FindElementRecursive(FrameworkElement parent, Type targetType)
        {
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            UIElement ele = null;
            if (childrenCount > 0)
            {
                for (var i = 0; i < childrenCount; i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);
                    // The type must match exactly, so subclasses of targetType are not returned.
                    if (child.GetType() == targetType)
                    {
                        return child as UIElement;
                    }
                    ele = FindElementRecursive(VisualTreeHelper.GetChild(parent, i) as FrameworkElement, targetType);
                    if (ele != null)
                    {
                        return ele;
                    }
                }
            }
            return ele;
        }

        /// <summary>
        /// Builds a from/to animation over the given number of milliseconds, aimed at prop on obj;
        /// the caller must add it to a Storyboard and start it.
        /// </summary>
        private static DoubleAnimation GetAnimation(DependencyObject obj, DependencyProperty prop, double from, double to, double milliseconds)
        {
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(milliseconds));
            animation.From = from;
            animation.To = to;
            // HoldEnd keeps the animated property at the final value after the animation
            // completes.
            animation.FillBehavior = FillBehavior.HoldEnd;
            Storyboard.SetTarget(animation, obj);
            Storyboard.SetTargetProperty(animation, new PropertyPath(prop));
            return animation;
        }

        #endregion
    }
}
