// Stands in for the phone platform type System.Windows.Media.VisualTreeHelper: walks the logical tree (template roots included).
using System.Linq;

namespace System.Windows.Media
{
    /// <summary>
    /// An element with a TemplatedParent reports that control as its parent rather than its
    /// enclosing element inside the template.
    /// </summary>
    public static class VisualTreeHelper
    {
        public static int GetChildrenCount(DependencyObject reference)
        {
            var fe = reference as FrameworkElement;
            return fe == null ? 0 : fe.VisualChildren.Count();
        }

        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            var fe = reference as FrameworkElement;
            if (fe == null) throw new ArgumentOutOfRangeException("childIndex");
            return fe.VisualChildren.ElementAt(childIndex);
        }

        public static DependencyObject GetParent(DependencyObject reference)
        {
            var fe = reference as FrameworkElement;
            return fe == null ? null : fe.TemplatedParent ?? fe.Parent;
        }
    }
}
