// Stands in for the Windows Phone Toolkit type Microsoft.Phone.Controls.ListPicker: like the toolkit's, it selects the first item once it has items and keeps one selected.
using System.Collections.Specialized;
using System.Windows.Controls.Primitives;

namespace Microsoft.Phone.Controls
{
    public class ListPicker : Selector
    {
        public object Header { get; set; }

        /// <summary>While it has items, one stays selected (-1 keeps the first).</summary>
        internal override int CoerceIndex(int newIndex)
        {
            return newIndex < 0 && Items.Count > 0 ? 0 : newIndex;
        }

        internal override void ItemsChanged(NotifyCollectionChangedAction action)
        {
            base.ItemsChanged(action);
            if (SelectedIndex < 0 && Items.Count > 0) SelectedIndex = 0;
        }
    }
}
