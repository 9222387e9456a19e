/*
 * Searches the visual tree in several ways. One collects every descendant of a type. Others return
 * the first match breadth-first or depth-first. Another matches an exact runtime type, and the
 * last looks up a visual state group by name. None of the child searches tests the starting
 * element itself; only its descendants are considered. LightListBoxHelper uses
 * FindElementRecursive and FindVisualState to reach a ScrollViewer's compression states.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Collections;
using System.Windows.Controls;

namespace CydaLin.Cherry.Framework.Utils
{
    public class UIHelper
    {
        /// <summary>
        /// The parent is cast to DependencyObject; results come back in depth-first, child-index
        /// order.
        /// </summary>
        public static List<T> GetVisualChildCollection<T>(object parent) where T : UIElement
        {
            List<T> visualCollection = new List<T>();
            GetVisualChildrenRecursive<T>(parent as DependencyObject, visualCollection);
            return visualCollection;
        }

        static void GetVisualChildrenRecursive<T>(DependencyObject parent, IList<T> visualCollection) where T : UIElement
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // A matching child is added but its subtree is not searched, so a T nested inside
                // another T is not collected.
                if (child is T)
                {
                    visualCollection.Add(child as T);
                }
                else if (child != null)
                {
                    GetVisualChildrenRecursive(child, visualCollection);
                }
            }
        }

        /// <summary>
        /// Same collection as GetVisualChildCollection, but typed for a DependencyObject parent and
        /// returned as IList.
        /// </summary>
        public static IList<T> GetVisualChildren<T>(DependencyObject parent) where T : UIElement
        {
            IList<T> visualCollection = new List<T>();
            GetVisualChildrenRecursive(parent, visualCollection);
            return visualCollection;
        }

        /// <summary>
        /// Breadth-first, level by level, returning the first match or null. Each node's children
        /// are scanned from last index to first, so among matching siblings the one with the
        /// highest index wins.
        /// </summary>
        public static T FindChildOfType<T>(DependencyObject parent) where T : class
        {
            Queue<DependencyObject> queue = new Queue<DependencyObject>();
            queue.Enqueue(parent);
            while (queue.Count > 0)
            {
                DependencyObject reference = queue.Dequeue();
                for (int i = VisualTreeHelper.GetChildrenCount(reference) - 1; i >= 0; i--)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(reference, i);
                    T obj = child as T;
                    if (obj != null)
                    {
                        return obj;
                    }
                    queue.Enqueue(child);
                }
            }

            return default(T);
        }

        /// <summary>
        /// Depth-first pre-order from the first child: each child is tested, then its subtree is
        /// searched before moving to the next sibling. Returns null when nothing matches.
        /// </summary>
        public static T FindFirstElementInVisualTree<T>(DependencyObject parent) where T : DependencyObject
        {
            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            if (childrenCount == 0) return default(T);

            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (child != null && child is T)
                    return (T)child;
                var data = FindFirstElementInVisualTree<T>(child);
                if (data != null)
                    return data;
            }
            return default(T);
        }


        /// <summary>
        /// Matches by exact runtime type via GetType, so subclasses of targetType are not found.
        /// The search is depth-first in child-index order and returns null when nothing matches.
        /// </summary>
        public static UIElement FindElementRecursive(FrameworkElement parent, Type targetType)
        {
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);

            UIElement resultEl = null;

            if (childrenCount > 0)
            {
                for (int i = 0; i < childrenCount; i++)
                {
                    var el = VisualTreeHelper.GetChild(parent, i);
                    if (el.GetType() == targetType)
                    {
                        return el as UIElement;
                    }
                    else
                    {
                        // Children are cast to FrameworkElement before recursing further.
                        resultEl = FindElementRecursive(VisualTreeHelper.GetChild(parent, i) as FrameworkElement, targetType);
                        if (resultEl != null)
                            return resultEl;
                    }
                }
            }

            return resultEl;
        }

        /// <summary>
        /// Returns the first group on the element whose name matches exactly (ordinal,
        /// case-sensitive). Returns null for a null element or when no group matches.
        /// </summary>
        public static VisualStateGroup FindVisualState(FrameworkElement element, string name)
        {
            if (element == null)
                return null;

            IList groups = VisualStateManager.GetVisualStateGroups(element);
            foreach (VisualStateGroup group in groups)
            {
                if (group.Name == name)
                    return group;
            }

            return null;
        }
    }
}
