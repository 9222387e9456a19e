// Stands in for the phone platform type Microsoft.Phone.Controls.Pivot: the first item is selected when the pivot is loaded; each shown item raises LoadedPivotItem.
using System;
using System.Windows.Controls.Primitives;

namespace Microsoft.Phone.Controls
{
    public class Pivot : Selector
    {
        private bool loaded;

        public Pivot()
        {
            Loaded += (sender, e) =>
            {
                loaded = true;
                if (SelectedIndex < 0 && Items.Count > 0) SelectedIndex = 0;
                else RaiseLoadedPivotItem();
            };
            SelectionChanged += (sender, e) => { if (loaded) Dispatcher.BeginInvoke(RaiseLoadedPivotItem); };
        }

        public object Title { get; set; }
        public bool IsLocked { get; set; }

        public event EventHandler<PivotItemEventArgs> LoadedPivotItem;

        private void RaiseLoadedPivotItem()
        {
            var item = SelectedItem as PivotItem;
            if (item != null && LoadedPivotItem != null) LoadedPivotItem(this, new PivotItemEventArgs(item));
        }
    }
}
