// Stands in for the phone platform type System.Windows.Data.BindingExpression: follows a property path of its source.
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Data
{
    public abstract class BindingExpressionBase
    {
    }

    public sealed class BindingExpression : BindingExpressionBase
    {
        private readonly DependencyObject target;
        private readonly DependencyProperty property;
        private readonly PropertyInfo clrProperty;
        private readonly Binding binding;
        private readonly List<INotifyPropertyChanged> hooked = new List<INotifyPropertyChanged>();
        private object leaf;
        private PropertyInfo leafProperty;
        private bool updating;

        internal BindingExpression(DependencyObject target, DependencyProperty property, PropertyInfo clrProperty, Binding binding)
        {
            this.target = target;
            this.property = property;
            this.clrProperty = clrProperty;
            this.binding = binding;
        }

        internal bool Matches(BindingExpression other)
        {
            return property != null ? property == other.property : clrProperty == other.clrProperty;
        }

        private Type TargetType
        {
            get { return property != null ? property.PropertyType : clrProperty.PropertyType; }
        }

        internal void Attach()
        {
            Refresh();
        }

        internal void DataContextChanged()
        {
            if (binding.Source == null) Refresh();
        }

        internal bool BindsDataContext
        {
            get { return property == FrameworkElement.DataContextProperty; }
        }

        private void Refresh()
        {
            foreach (INotifyPropertyChanged n in hooked) n.PropertyChanged -= SourceChanged;
            hooked.Clear();
            object source = binding.Source;
            if (source == null)
            {
                var fe = target as FrameworkElement;
                source = BindsDataContext ? (fe != null && fe.Parent != null ? fe.Parent.GetValue(FrameworkElement.DataContextProperty) : null)
                    : target.GetValue(FrameworkElement.DataContextProperty);
            }
            object value = source;
            leaf = null;
            leafProperty = null;
            string path = binding.Path == null ? "" : binding.Path.Path ?? "";
            bool resolved = source != null;
            // Parts are split on dots and read only as public instance properties, so an indexer
            // such as Items[0] is not understood here, though the platform reads it.
            foreach (string part in path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (value == null) { resolved = false; break; }
                var n = value as INotifyPropertyChanged;
                if (n != null) { n.PropertyChanged += SourceChanged; hooked.Add(n); }
                leaf = value;
                leafProperty = value.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.Instance);
                resolved = leafProperty != null;
                value = resolved ? leafProperty.GetValue(value, null) : null;
            }
            if (binding.Mode == BindingMode.OneTime) foreach (INotifyPropertyChanged n in hooked) n.PropertyChanged -= SourceChanged;
            // an unresolved path gives the fallback or the property's default, without the converter (as on the phone)
            if (binding.Converter != null && resolved)
                value = binding.Converter.Convert(value, TargetType, binding.ConverterParameter, CultureInfo.CurrentCulture);
            if (value == null) value = resolved ? binding.TargetNullValue : binding.FallbackValue;
            object converted;
            if (!XamlValues.TryCoerce(value, TargetType, out converted)) return;
            updating = true;
            try
            {
                if (property != null) target.SetValue(property, converted ?? property.DefaultValue);
                else clrProperty.SetValue(target, converted, null);
            }
            finally { updating = false; }
        }

        private void SourceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || Array.IndexOf(binding.Path.Path.Split('.'), e.PropertyName) >= 0) Refresh();
        }

        /// <summary>A two-way binding writes the target's new value back to the source.</summary>
        internal void TargetChanged(DependencyProperty dp, object newValue)
        {
            // The value goes back at every change of the target, also for TextBox.Text, which the
            // platform sends back only when the box loses focus.
            if (updating || dp != property || binding.Mode != BindingMode.TwoWay) return;
            PushBack(newValue);
        }

        private void PushBack(object newValue)
        {
            if (leaf == null || leafProperty == null || !leafProperty.CanWrite) return;
            if (binding.Converter != null)
                newValue = binding.Converter.ConvertBack(newValue, leafProperty.PropertyType, binding.ConverterParameter, CultureInfo.CurrentCulture);
            object converted;
            if (XamlValues.TryCoerce(newValue, leafProperty.PropertyType, out converted))
                leafProperty.SetValue(leaf, converted, null);
        }
    }
}
