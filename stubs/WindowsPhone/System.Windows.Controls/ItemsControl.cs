// Stands in for the phone platform types System.Windows.Controls.ItemsControl, ItemCollection, ItemContainerGenerator and ItemsPanelTemplate.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Markup;

namespace System.Windows.Controls
{
    [ContentProperty("Items")]
    public class ItemsControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ItemsControl),
                new PropertyMetadata(null, (d, e) => ((ItemsControl)d).SourceChanged(e.OldValue as IEnumerable, e.NewValue as IEnumerable)));

        /// <summary>
        /// ItemTemplate and ItemsPanel are plain properties here, not dependency properties as on
        /// the platform.
        /// </summary>
        private DataTemplate itemTemplate;
        private ItemsPanelTemplate itemsPanel;
        private FrameworkElement root;
        private Panel host;

        public ItemsControl()
        {
            Items = new ItemCollection(this);
            ItemContainerGenerator = new ItemContainerGenerator();
        }

        public ItemCollection Items { get; private set; }
        public ItemContainerGenerator ItemContainerGenerator { get; private set; }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return itemTemplate; }
            set { itemTemplate = value; Regenerate(); }
        }

        public ItemsPanelTemplate ItemsPanel
        {
            get { return itemsPanel; }
            set
            {
                itemsPanel = value;
                if (root != null) DetachChild(root);
                root = null;
                host = null;
                Regenerate();
            }
        }

        protected virtual DependencyObject GetContainerForItemOverride()
        {
            return new ContentPresenter();
        }

        protected virtual bool IsItemItsOwnContainerOverride(object item)
        {
            return item is UIElement;
        }

        protected virtual void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            if (element == item) return;
            var fe = element as FrameworkElement;
            if (fe != null && !(item is UIElement)) fe.DataContext = item;
            var cc = element as ContentControl;
            if (cc != null)
            {
                cc.ContentTemplate = itemTemplate;
                cc.Content = item;
            }
            var cp = element as ContentPresenter;
            if (cp != null)
            {
                cp.ContentTemplate = itemTemplate;
                cp.Content = item;
            }
        }

        /// <summary>Called after the items changed (the containers already follow).</summary>
        internal virtual void ItemsChanged(NotifyCollectionChangedAction action)
        {
        }

        /// <summary>What sits between the control and the items panel (ListBox: a ScrollViewer).</summary>
        internal virtual FrameworkElement WrapHost(Panel panel)
        {
            return panel;
        }

        /// <summary>
        /// The items panel is made on first use and attached directly, or through WrapHost, instead
        /// of through a control template and an ItemsPresenter as on the platform.
        /// </summary>
        internal Panel Host
        {
            get
            {
                if (host == null)
                {
                    host = (itemsPanel != null ? itemsPanel.LoadContent() as Panel : null) ?? new StackPanel();
                    root = WrapHost(host);
                    AttachChild(root);
                }
                return host;
            }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return Host != null ? new[] { root } : base.LogicalChildren; }
        }

        private void SourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            var o = oldSource as INotifyCollectionChanged;
            if (o != null) o.CollectionChanged -= SourceCollectionChanged;
            var n = newSource as INotifyCollectionChanged;
            if (n != null) n.CollectionChanged += SourceCollectionChanged;
            Items.Fill(newSource);
        }

        private void SourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0)
            {
                int i = e.NewStartingIndex;
                foreach (object item in e.NewItems) Items.Insert(i++, item, true);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0)
            {
                for (int k = 0; k < e.OldItems.Count; k++) Items.RemoveAt(e.OldStartingIndex, true);
            }
            else
            {
                Items.Fill(ItemsSource);
            }
        }

        internal void ItemInserted(int index, object item)
        {
            DependencyObject c = IsItemItsOwnContainerOverride(item) ? (DependencyObject)item : GetContainerForItemOverride();
            PrepareContainerForItemOverride(c, item);
            ItemContainerGenerator.Containers.Insert(index, c);
            Host.Children.Insert(index, (UIElement)c);
            ItemsChanged(NotifyCollectionChangedAction.Add);
        }

        internal void ItemRemoved(int index)
        {
            ItemContainerGenerator.Containers.RemoveAt(index);
            Host.Children.RemoveAt(index);
            ItemsChanged(NotifyCollectionChangedAction.Remove);
        }

        internal void Regenerate()
        {
            ItemContainerGenerator.Containers.Clear();
            Host.Children.Clear();
            for (int i = 0; i < Items.Count; i++)
            {
                object item = Items[i];
                DependencyObject c = IsItemItsOwnContainerOverride(item) ? (DependencyObject)item : GetContainerForItemOverride();
                PrepareContainerForItemOverride(c, item);
                ItemContainerGenerator.Containers.Add(c);
                Host.Children.Add((UIElement)c);
            }
            ItemsChanged(NotifyCollectionChangedAction.Reset);
        }
    }

    public sealed class ItemCollection : Collection<object>
    {
        private readonly ItemsControl owner;
        private bool fromSource;

        internal ItemCollection(ItemsControl owner)
        {
            this.owner = owner;
        }

        internal void Fill(IEnumerable source)
        {
            fromSource = true;
            try
            {
                Items.Clear();
                if (source != null) foreach (object o in source) Items.Add(o);
                owner.Regenerate();
            }
            finally { fromSource = source != null; }
        }

        internal void Insert(int index, object item, bool source)
        {
            base.InsertItem(index, item);
            owner.ItemInserted(index, item);
        }

        internal void RemoveAt(int index, bool source)
        {
            base.RemoveItem(index);
            owner.ItemRemoved(index);
        }

        protected override void InsertItem(int index, object item)
        {
            if (fromSource) throw new InvalidOperationException("Operation not supported while ItemsSource is in use.");
            Insert(index, item, false);
        }

        protected override void RemoveItem(int index)
        {
            if (fromSource) throw new InvalidOperationException("Operation not supported while ItemsSource is in use.");
            RemoveAt(index, false);
        }

        protected override void SetItem(int index, object item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            if (fromSource) throw new InvalidOperationException("Operation not supported while ItemsSource is in use.");
            base.ClearItems();
            owner.Regenerate();
        }
    }

    /// <summary>
    /// A container is made for every item at once here, so ContainerFromIndex gives one for any
    /// index in range; on the platform a virtualizing panel may leave it null for an item not yet
    /// shown.
    /// </summary>
    public sealed class ItemContainerGenerator
    {
        internal readonly List<DependencyObject> Containers = new List<DependencyObject>();

        public DependencyObject ContainerFromIndex(int index)
        {
            return index >= 0 && index < Containers.Count ? Containers[index] : null;
        }
    }

    public sealed class ItemsPanelTemplate : FrameworkTemplate
    {
    }
}
