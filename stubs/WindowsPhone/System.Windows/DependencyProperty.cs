// Stands in for the phone platform type System.Windows.DependencyProperty (with its metadata and callback types).
using System.Collections.Generic;

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public sealed class DependencyPropertyChangedEventArgs
    {
        internal DependencyPropertyChangedEventArgs(DependencyProperty property, object oldValue, object newValue)
        {
            Property = property;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public DependencyProperty Property { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue) { DefaultValue = defaultValue; }
        public PropertyMetadata(PropertyChangedCallback propertyChangedCallback) { PropertyChangedCallback = propertyChangedCallback; }
        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            DefaultValue = defaultValue;
            PropertyChangedCallback = propertyChangedCallback;
        }

        public object DefaultValue { get; set; }
        public PropertyChangedCallback PropertyChangedCallback { get; set; }
    }

    public sealed class DependencyProperty
    {
        private static readonly Dictionary<Tuple<Type, string>, DependencyProperty> registry = new Dictionary<Tuple<Type, string>, DependencyProperty>();

        internal string Name;
        internal Type PropertyType;
        internal Type OwnerType;
        internal PropertyMetadata Metadata;
        internal bool Inherits;

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            var dp = new DependencyProperty { Name = name, PropertyType = propertyType, OwnerType = ownerType, Metadata = typeMetadata };
            lock (registry) registry[Tuple.Create(ownerType, name)] = dp;
            return dp;
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return Register(name, propertyType, ownerType, defaultMetadata);
        }

        /// <summary>The property registered by name on the type or one of its bases.</summary>
        internal static DependencyProperty Find(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                DependencyProperty dp;
                lock (registry)
                    if (registry.TryGetValue(Tuple.Create(type, name), out dp)) return dp;
            }
            return null;
        }

        internal object DefaultValue
        {
            get
            {
                object v = Metadata != null ? Metadata.DefaultValue : null;
                if (v == null && PropertyType.IsValueType && Nullable.GetUnderlyingType(PropertyType) == null)
                    v = Activator.CreateInstance(PropertyType);
                return v;
            }
        }
    }
}
