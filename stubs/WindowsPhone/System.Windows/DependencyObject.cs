// Stands in for the phone platform type System.Windows.DependencyObject: a per-instance value store.
using System.Collections.Generic;
using System.Windows.Threading;

namespace System.Windows
{
    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public Dispatcher Dispatcher
        {
            get { return Deployment.UI; }
        }

        /// <summary>Where inherited values (DataContext) come from.</summary>
        internal virtual DependencyObject InheritanceParent
        {
            get { return null; }
        }

        public object GetValue(DependencyProperty dp)
        {
            object v;
            if (values.TryGetValue(dp, out v)) return v;
            if (dp.Inherits)
            {
                DependencyObject p = InheritanceParent;
                if (p != null) return p.GetValue(dp);
            }
            return dp.DefaultValue;
        }

        /// <summary>
        /// This stub does no thread check and no type check. The platform throws when this is
        /// called off the UI thread, or when the value does not fit the property's type.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            object old = GetValue(dp);
            values[dp] = value;
            Changed(dp, old, value);
        }

        internal bool HasLocalValue(DependencyProperty dp)
        {
            return values.ContainsKey(dp);
        }

        private void Changed(DependencyProperty dp, object old, object value)
        {
            if (Equals(old, value)) return;
            if (dp.Metadata != null && dp.Metadata.PropertyChangedCallback != null)
                dp.Metadata.PropertyChangedCallback(this, new DependencyPropertyChangedEventArgs(dp, old, value));
            OnValueChanged(dp, old, value);
        }

        /// <summary>Lets the stand-in react to any change (bindings, inherited DataContext).</summary>
        internal virtual void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
        }
    }
}
