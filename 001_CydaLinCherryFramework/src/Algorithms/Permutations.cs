/*
 * Lists ordered picks lazily: GetEnumerator starts a recursive Pick with an empty prefix and fresh
 * used flags, and each level tries every unused item, recurses, then undoes its choice. Count gets
 * the same total by arithmetic without enumerating.
 */
using System.Collections;
using System.Collections.Generic;

namespace CydaLin.Cherry.Framework.Algorithms
{
    /// <summary>
    /// Every ordered pick of count different items out of items, e.g. 2 of {a,b,c} gives ab, ac,
    /// ba, bc, ca, cb.
    /// </summary>
    public class Permutations<T> : IEnumerable<IList<T>>
    {
        private readonly T[] items;
        private readonly int count;

        public Permutations(T[] items, int count)
        {
            this.items = items;
            this.count = count;
        }

        /// <summary>
        /// n! / (n - count)!, and 0 when count is larger than n.
        /// </summary>
        public int Count
        {
            get
            {
                if (count > items.Length)
                    return 0;
                int result = 1;
                for (int i = 0; i < count; i++)
                {
                    // For 3 items and count 2 this gives 3 * 2 = 6, matching ab, ac, ba, bc, ca,
                    // cb; count 0 skips the loop and gives 1, the single empty pick.
                    result *= items.Length - i;
                }
                return result;
            }
        }

        public IEnumerator<IList<T>> GetEnumerator()
        {
            // Each enumeration gets its own prefix and flags, so two loops over one instance share
            // no state.
            return Pick(new List<T>(), new bool[items.Length]).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IEnumerable<IList<T>> Pick(List<T> picked, bool[] used)
        {
            if (picked.Count == count)
            {
                // A copy is yielded because picked keeps changing as the recursion backtracks.
                yield return new List<T>(picked);
                yield break;
            }
            for (int i = 0; i < items.Length; i++)
            {
                if (used[i])
                    continue;
                used[i] = true;
                picked.Add(items[i]);
                foreach (IList<T> result in Pick(picked, used))
                {
                    yield return result;
                }
                // The choice is undone so the next item, and the caller, see the prefix and flags
                // as they were.
                picked.RemoveAt(picked.Count - 1);
                used[i] = false;
            }
        }
    }
}
