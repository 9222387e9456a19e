// Stands in for the phone platform types System.Windows.FrameworkTemplate and DataTemplate: the XAML is kept and built per use.
using System.Collections.Generic;
using System.Windows.Markup;
using System.Xml.Linq;

namespace System.Windows
{
    public abstract class FrameworkTemplate : DependencyObject
    {
        internal XElement Xaml;
        internal object Component;
        internal List<object> Scopes;

        /// <summary>Builds a fresh copy of the template's content (its own name scope).</summary>
        public DependencyObject LoadContent()
        {
            if (Xaml == null) return null;
            object root = XamlLoader.Build(this);
            var fe = root as FrameworkElement;
            if (fe != null) fe.IsNameScope = true;
            return root as DependencyObject;
        }
    }

    public class DataTemplate : FrameworkTemplate
    {
    }
}
