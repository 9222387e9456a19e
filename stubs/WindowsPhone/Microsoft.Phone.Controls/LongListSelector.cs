// Stands in for the phone platform type Microsoft.Phone.Controls.LongListSelector: builds a header per group and an item per entry, under a template root with the "ScrollStates" group.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class LongListSelector : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IList), typeof(LongListSelector),
                new PropertyMetadata(null, (d, e) => ((LongListSelector)d).SourceChanged((IList)e.OldValue, (IList)e.NewValue)));

        private readonly List<FrameworkElement> shown = new List<FrameworkElement>();

        public LongListSelector()
        {
            SetTemplateRoot("ScrollStates");
        }

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate { get; set; }
        public DataTemplate GroupHeaderTemplate { get; set; }
        /// <summary>
        /// Stored but unused here: no jump list ever appears, unlike the platform control, which
        /// opens one when a group header is tapped.
        /// </summary>
        public Style JumpListStyle { get; set; }
        public bool IsGroupingEnabled { get; set; }
        public bool HideEmptyGroups { get; set; }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return shown; }
        }

        private void SourceChanged(IList oldSource, IList newSource)
        {
            Watch(oldSource, false);
            Watch(newSource, true);
            Rebuild();
        }

        private void Watch(IList source, bool on)
        {
            if (source == null) return;
            var lists = new List<object> { source };
            if (IsGroupingEnabled) lists.AddRange(source.Cast<object>());
            foreach (INotifyCollectionChanged c in lists.OfType<INotifyCollectionChanged>())
            {
                c.CollectionChanged -= SourceCollectionChanged;
                if (on) c.CollectionChanged += SourceCollectionChanged;
            }
        }

        private void SourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Watch(ItemsSource, true);
            Rebuild();
        }

        /// <summary>
        /// Builds an element for every entry on each change. The platform control virtualizes
        /// instead and realizes only the items near the view.
        /// </summary>
        private void Rebuild()
        {
            foreach (FrameworkElement el in shown) DetachChild(el);
            shown.Clear();
            if (ItemsSource == null) return;
            foreach (object entry in ItemsSource)
            {
                if (!IsGroupingEnabled)
                {
                    Add(ItemTemplate, entry);
                    continue;
                }
                var group = entry as IEnumerable;
                if (HideEmptyGroups && (group == null || !group.Cast<object>().Any())) continue;
                Add(GroupHeaderTemplate, entry);
                if (group != null) foreach (object item in group) Add(ItemTemplate, item);
            }
        }

        private void Add(DataTemplate template, object data)
        {
            var el = (template != null ? template.LoadContent() : null) as FrameworkElement ?? new ContentPresenter { Content = data };
            el.DataContext = data;
            shown.Add(el);
            AttachChild(el);
        }
    }
}
