/*
 * Tree node contract that exposes its child enumeration and a parent reference.
 */
using System.Collections.Generic;

namespace CydaLin.Cherry.Framework
{
    public interface ILinqTree<T>
    {
        IEnumerable<T> Children();

        T Parent { get; }
    }
}
