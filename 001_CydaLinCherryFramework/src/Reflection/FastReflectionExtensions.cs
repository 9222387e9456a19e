/*
 * Reads property values through a shared cache: FastGetValue asks the static PropertyAccessorCache
 * for the property's accessor, which is made under a lock on first request and then reused. The
 * accessor calls PropertyInfo's GetValue or SetValue with no index arguments.
 */
using System.Collections.Generic;
using System.Reflection;

namespace CydaLin.Cherry.Framework.Reflection
{
    /// <summary>
    /// Reads and writes one property.
    /// </summary>
    public class PropertyAccessor : IPropertyAccessor
    {
        private readonly PropertyInfo property;

        public PropertyAccessor(PropertyInfo property)
        {
            this.property = property;
        }

        public object GetValue(object instance)
        {
            // The null index arguments fit only a plain, non-indexed property.
            return property.GetValue(instance, null);
        }

        public void SetValue(object instance, object value)
        {
            property.SetValue(instance, value, null);
        }
    }

    /// <summary>
    /// One accessor per property, made on first request.
    /// </summary>
    public class PropertyAccessorCache : IFastReflectionCache<PropertyInfo, IPropertyAccessor>
    {
        /// <summary>
        /// Entries are only added, never removed; keys use the dictionary's default equality on
        /// PropertyInfo.
        /// </summary>
        private readonly Dictionary<PropertyInfo, IPropertyAccessor> cache = new Dictionary<PropertyInfo, IPropertyAccessor>();

        public IPropertyAccessor Get(PropertyInfo key)
        {
            // The lock makes the lookup and the add one step, so concurrent first requests for one
            // property leave a single cached accessor.
            lock (cache)
            {
                IPropertyAccessor accessor;
                if (!cache.TryGetValue(key, out accessor))
                {
                    accessor = new PropertyAccessor(key);
                    cache[key] = accessor;
                }
                return accessor;
            }
        }
    }

    public static class FastReflectionExtensions
    {
        private static readonly PropertyAccessorCache propertyAccessors = new PropertyAccessorCache();

        public static object FastGetValue(this PropertyInfo propertyInfo, object instance)
        {
            return propertyAccessors.Get(propertyInfo).GetValue(instance);
        }
    }
}
