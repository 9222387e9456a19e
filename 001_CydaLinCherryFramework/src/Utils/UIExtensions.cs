using System.Windows;
using System.Windows.Media;

namespace CydaLin.Cherry.Framework.Utils
{
    /// <summary>
    /// Visual-tree lookups as extension methods over <see cref="UIHelper"/>.
    /// </summary>
    public static class UIExtensions
    {
        /// <summary>
        /// The first descendant of type T, or null.
        /// </summary>
        public static T FindChild<T>(this DependencyObject parent) where T : class
        {
            return UIHelper.FindChildOfType<T>(parent);
        }

        /// <summary>
        /// The nearest visual ancestor of type T, or null.
        /// </summary>
        public static T GetParent<T>(this DependencyObject element) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(element);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }

        /// <summary>
        /// The element's own visual state group of that name, or null.
        /// </summary>
        public static VisualStateGroup GetVisualStateGroup(this FrameworkElement element, string name)
        {
            return UIHelper.FindVisualState(element, name);
        }
    }
}
