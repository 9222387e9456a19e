// Stands in for the phone platform type System.Windows.ResourceDictionary: keyed values plus merged dictionaries.
using System.Collections.Generic;
using System.Windows.Markup;

namespace System.Windows
{
    public class ResourceDictionary : DependencyObject
    {
        private readonly Dictionary<object, object> items = new Dictionary<object, object>();
        private readonly List<ResourceDictionary> merged = new List<ResourceDictionary>();
        private Uri source;

        public IList<ResourceDictionary> MergedDictionaries
        {
            get { return merged; }
        }

        /// <summary>Setting it loads the dictionary's XAML ("/Assembly;component/path").</summary>
        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                XamlLoader.LoadComponent(this, value);
            }
        }

        public object this[object key]
        {
            get
            {
                object v;
                if (items.TryGetValue(key, out v)) return v;
                for (int i = merged.Count - 1; i >= 0; i--)
                    if (merged[i].Contains(key)) return merged[i][key];
                return null;
            }
            set { items[key] = value; }
        }

        public bool Contains(object key)
        {
            if (items.ContainsKey(key)) return true;
            foreach (ResourceDictionary d in merged)
                if (d.Contains(key)) return true;
            return false;
        }
    }
}
