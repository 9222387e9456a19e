/*
 * Builds a grid of (width, height) points from random choices among candidate size sequences, and
 * applies them as sizes of an ItemsControl's item containers. GetRandomLayout picks one sequence
 * for the outer axis, then for each value in it picks a fresh sequence for the inner axis and
 * pairs every inner value with that outer value. SetRandomLayout calls GetRandomLayout repeatedly
 * until there is a point for every item. It then gives container i the width X and height Y of
 * point i.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;

namespace CydaLin.Cherry.Framework.Algorithms
{
    public class RandomLayout
    {
        /// <summary>
        /// Gets the random layout.
        /// </summary>
        /// <param name="xs">The candidate widths.</param>
        /// <param name="xCount">The x count.</param>
        /// <param name="ys">The candidate heights.</param>
        /// <param name="yCount">The y count.</param>
        /// <param name="orientation">The orientation.</param>
        /// <returns></returns>
        public static IList<Point> GetRandomLayout(
            double[] xs,
            int xCount,
            double[] ys,
            int yCount,
            Orientation orientation = Orientation.Vertical)
        {
            IList<Point> result = new List<Point>();
            // Both sets are walked by position below, and their Count bounds the random index.
            var xSet = new Permutations<double>(xs, xCount);
            var ySet = new Permutations<double>(ys, yCount);

            // These give tx and ty a value before the switch, and the selection loops replace it;
            // LINQ First throws if a set enumerates nothing.
            IList<double> tx = xSet.First();
            IList<double> ty = ySet.First();

            int seq;
            int j;
            Guid newGuid;
            int i;

            switch (orientation)
            {
                case Orientation.Vertical:
                    newGuid = System.Guid.NewGuid();
                    // The Random is seeded from the hash of a new Guid, and Next(Count) gives an
                    // index from 0 to Count - 1.
                    i = new Random(newGuid.GetHashCode()).Next(ySet.Count);
                    seq = 0;
                    // This walks to the i-th sequence; seq counts the position, and break keeps
                    // the match in ty.
                    foreach (var yy in ySet)
                    {
                        if (seq == i)
                        {
                            ty = yy;
                            break;
                        }
                        seq++;
                    }

                    // Each row gets its own x sequence. Example: ty = [a, b], row a picks [p, q]
                    // and row b picks [r, s], which gives (p,a), (q,a), (r,b), (s,b), so points
                    // come out row by row.
                    foreach (double y in ty)
                    {
                        // The seed comes from a fresh Guid hash, so each row gets its own seed.
                        int r = System.Guid.NewGuid().GetHashCode();
                        j = new Random(r).Next(xSet.Count);
                        seq = 0;
                        foreach (var xx in xSet)
                        {
                            if (seq == j)
                            {
                                tx = xx;
                                break;
                            }
                            seq++;
                        }
                        foreach (double x in tx)
                        {
                            result.Add(new Point(x, y));
                        }
                    }
                    break;

                case Orientation.Horizontal:
                    // Horizontal mirrors the vertical case: one x sequence is fixed, and each x
                    // picks its own y sequence, so points come out column by column.
                    j = new Random(System.Guid.NewGuid().GetHashCode())
                        .Next(xSet.Count);
                    seq = 0;
                    foreach (var xx in xSet)
                    {
                        if (seq == j)
                        {
                            tx = xx;
                            break;
                        }
                        seq++;
                    }

                    foreach (double x in tx)
                    {
                        int r = System.Guid.NewGuid().GetHashCode();
                        i = new Random(r).Next(ySet.Count);
                        seq = 0;
                        foreach (var yy in ySet)
                        {
                            if (seq == i)
                            {
                                ty = yy;
                                break;
                            }
                            seq++;
                        }
                        foreach (double y in ty)
                        {
                            result.Add(new Point(x, y));
                        }
                    }
                    break;
            }

            // The point count is the sum of the lengths of the inner sequences that were picked,
            // one for each outer value.
            return result;
        }

        /// <summary>
        /// Sets the random layout.
        /// </summary>
        /// <param name="itemsControl">The items control.</param>
        /// <param name="marginItem">The margin between items.</param>
        /// <param name="xs">The candidate widths.</param>
        /// <param name="xCount">The x count.</param>
        /// <param name="ys">The candidate heights.</param>
        /// <param name="yCount">The y count.</param>
        /// <param name="orientation">The orientation.</param>
        public static void SetRandomLayout(
            ItemsControl itemsControl,
            double marginItem,
            double[] xs,
            int xCount,
            double[] ys,
            int yCount,
            Orientation orientation = Orientation.Vertical)
        {
            // A null or empty control has nothing to size.
            if (itemsControl == null || itemsControl.Items.Count == 0)
                return;

            // Only the first container is checked. If containers have not been generated yet,
            // ContainerFromIndex gives null, which fails the type test, so the method returns.
            if (itemsControl.ItemContainerGenerator.ContainerFromIndex(0)
                is FrameworkElement == false)
            {
                return;
            }

            IList<Point> points = GetRandomLayout(xs, xCount, ys, yCount, orientation);

            // Whole batches are appended until the points cover the items, and any extra points
            // are left unused. The cast relies on GetRandomLayout returning a List<Point>.
            while (points.Count < itemsControl.Items.Count)
            {
                (points as List<Point>)
                    .AddRange(GetRandomLayout(xs, xCount, ys, yCount, orientation));
            }

            for (int i = 0; i < itemsControl.Items.Count; i++)
            {
                // A container that is missing or is not a FrameworkElement is skipped, but its
                // point index is still used up, so later items keep their own points.
                FrameworkElement container = itemsControl
                    .ItemContainerGenerator.ContainerFromIndex(i) as FrameworkElement;
                if (container == null)
                    continue;

                container.Width = points[i].X;
                container.Height = points[i].Y;
                // Only the right and bottom margins are set, so neighbouring items are spaced by
                // marginItem without a leading gap.
                container.Margin = new Thickness(0, 0, marginItem, marginItem);
            }
        }
    }
}
