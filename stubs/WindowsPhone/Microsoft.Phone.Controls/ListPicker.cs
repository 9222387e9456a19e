// Stands in for the Windows Phone Toolkit type Microsoft.Phone.Controls.ListPicker: like the toolkit's, it selects the first item once it has items.
using System.Collections.Specialized;
using System.Windows.Controls.Primitives;

namespace Microsoft.Phone.Controls
{
    public class ListPicker : Selector
    {
        public object Header { get; set; }

        internal override void ItemsChanged(NotifyCollectionChangedAction action)
        {
            base.ItemsChanged(action);
            if (SelectedIndex < 0 && Items.Count > 0) SelectedIndex = 0;
        }
    }
}
