/*
 * Wraps a non-generic WeakReference and casts its target back to T, so callers get null once the
 * object has been collected.
 */
using System;

namespace CydaLin.Cherry.Framework.Utils
{
    /// <summary>
    /// A typed weak reference.
    /// </summary>
    public class WeakReferenceGeneric<T> where T : class
    {
        private readonly WeakReference reference;

        public WeakReferenceGeneric(T target)
        {
            reference = new WeakReference(target);
        }

        public T Target
        {
            get { return reference.Target as T; }
            set { reference.Target = value; }
        }

        /// <summary>
        /// IsAlive can turn false right after reading true, so reading Target and checking it for
        /// null is the dependable test.
        /// </summary>
        public bool IsAlive
        {
            get { return reference.IsAlive; }
        }
    }
}
