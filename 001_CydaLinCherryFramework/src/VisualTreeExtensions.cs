/*
 * VisualTreeAdapter exposes one element's visual children and parent through VisualTreeHelper, and
 * the extensions walk the tree with it lazily. Descendants recurses into each child right after
 * yielding it; Ancestors follows Parent until it comes back null at the root. Nothing is walked
 * until the sequence is enumerated, so results show the tree as it is at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace CydaLin.Cherry.Framework
{
    /// <summary>
    /// The visual tree seen through <see cref="ILinqTree{T}"/>.
    /// </summary>
    public class VisualTreeAdapter : ILinqTree<DependencyObject>
    {
        private readonly DependencyObject item;

        public VisualTreeAdapter(DependencyObject item)
        {
            this.item = item;
        }

        public IEnumerable<DependencyObject> Children()
        {
            // The count is read once, so children added during enumeration are not visited.
            int count = VisualTreeHelper.GetChildrenCount(item);
            for (int i = 0; i < count; i++)
            {
                yield return VisualTreeHelper.GetChild(item, i);
            }
        }

        public DependencyObject Parent
        {
            get { return VisualTreeHelper.GetParent(item); }
        }
    }

    /// <summary>
    /// LINQ over the visual tree.
    /// </summary>
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// Depth-first, each element before its children.
        /// </summary>
        public static IEnumerable<DependencyObject> Descendants(this DependencyObject item)
        {
            foreach (DependencyObject child in new VisualTreeAdapter(item).Children())
            {
                yield return child;
                // For a Grid holding a Border that holds a TextBlock, this yields Border, then
                // TextBlock, then the Grid's next child.
                foreach (DependencyObject descendant in child.Descendants())
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// The ancestors of type T, nearest first.
        /// </summary>
        public static IEnumerable<DependencyObject> Ancestors<T>(this DependencyObject item)
        {
            // Only elements of type T pass, but they are still typed as DependencyObject, and the
            // walk goes on to the root after a match.
            return Ancestors(item).Where(i => i is T);
        }

        private static IEnumerable<DependencyObject> Ancestors(DependencyObject item)
        {
            DependencyObject parent = new VisualTreeAdapter(item).Parent;
            while (parent != null)
            {
                yield return parent;
                // A new adapter per step reads the next parent; a null parent ends the loop.
                parent = new VisualTreeAdapter(parent).Parent;
            }
        }
    }
}
