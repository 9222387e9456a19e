// Stands in for the phone platform type System.Windows.Controls.Primitives.Selector: one selected item, SelectionChanged on change.
using System.Collections.Specialized;

namespace System.Windows.Controls.Primitives
{
    public abstract class Selector : ItemsControl
    {
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(Selector),
                new PropertyMetadata(-1, (d, e) => ((Selector)d).IndexChanged((int)e.OldValue, (int)e.NewValue)));
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(Selector),
                new PropertyMetadata(null, (d, e) => ((Selector)d).SelectedIndex = ((Selector)d).Items.IndexOf(e.NewValue)));

        private bool syncing;

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public event SelectionChangedEventHandler SelectionChanged;

        private void IndexChanged(int oldIndex, int newIndex)
        {
            if (syncing) return;
            int kept = CoerceIndex(newIndex);
            if (kept != newIndex)
            {
                syncing = true;
                try { SelectedIndex = kept; }
                finally { syncing = false; }
                if (kept == oldIndex && Equals(SelectedItem, kept < 0 ? null : Items[kept])) return;
                newIndex = kept;
            }
            if (newIndex < -1 || newIndex >= Items.Count) throw new ArgumentOutOfRangeException("SelectedIndex");
            object now = newIndex < 0 ? null : Items[newIndex];
            syncing = true;
            try { SetValue(SelectedItemProperty, now); }
            finally { syncing = false; }
            if (SelectionChanged != null)
                SelectionChanged(this, new SelectionChangedEventArgs { OriginalSource = this });
        }

        /// <summary>The index a selector keeps when asked for newIndex.</summary>
        internal virtual int CoerceIndex(int newIndex)
        {
            return newIndex;
        }

        internal override void ItemsChanged(NotifyCollectionChangedAction action)
        {
            object sel = SelectedItem;
            if (sel == null) return;
            int i = Items.IndexOf(sel);
            if (i < 0 || action == NotifyCollectionChangedAction.Reset)
            {
                SelectedIndex = -1;
                return;
            }
            syncing = true;
            try { SelectedIndex = i; }
            finally { syncing = false; }
        }
    }
}
