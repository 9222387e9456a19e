// Stands in for the phone platform type System.Windows.FrameworkElement: logical tree, names, DataContext, bindings, Loaded.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace System.Windows
{
    public abstract class FrameworkElement : UIElement
    {
        private static readonly FrameworkElement[] none = new FrameworkElement[0];
        private ResourceDictionary resources;
        private List<BindingExpression> bindings;
        internal bool IsLoadedInternal;
        internal bool IsNameScope;
        private bool templateApplied;
        /// <summary>Objects other than elements that x:Name names inside this element.</summary>
        internal Dictionary<string, object> NamedObjects;

        public static readonly DependencyProperty DataContextProperty =
            Inherited(DependencyProperty.Register("DataContext", typeof(object), typeof(FrameworkElement), null));
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register("Height", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty MarginProperty =
            DependencyProperty.Register("Margin", typeof(Thickness), typeof(FrameworkElement), null);
        public static readonly DependencyProperty TagProperty =
            DependencyProperty.Register("Tag", typeof(object), typeof(FrameworkElement), null);

        private static DependencyProperty Inherited(DependencyProperty dp)
        {
            dp.Inherits = true;
            return dp;
        }

        public string Name { get; set; }
        public DependencyObject Parent { get; private set; }
        /// <summary>
        /// Style, the alignments and the size limits are plain properties here with no
        /// DependencyProperty behind them, unlike on the platform. SetBinding, GetValue and
        /// SetValue therefore cannot reach them.
        /// </summary>
        public Style Style { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public double MinHeight { get; set; }
        public double MaxWidth { get; set; } = double.PositiveInfinity;
        public double MaxHeight { get; set; } = double.PositiveInfinity;

        public object DataContext
        {
            get { return GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        public double Height
        {
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        public Thickness Margin
        {
            get { return (Thickness)GetValue(MarginProperty); }
            set { SetValue(MarginProperty, value); }
        }

        public object Tag
        {
            get { return GetValue(TagProperty); }
            set { SetValue(TagProperty, value); }
        }

        /// <summary>No layout: the explicit size, else the parent's, else the WVGA screen.</summary>
        public double ActualWidth
        {
            // On the platform this stays 0 until a layout pass has run; here a value is available
            // at once. For example, with no Width set, a parent 480 wide and a Margin of 12 on the
            // left and right, this gives 456.
            get
            {
                if (!double.IsNaN(Width)) return Width;
                var p = Parent as FrameworkElement;
                return p != null ? Math.Max(0, p.ActualWidth - Margin.Left - Margin.Right) : 480;
            }
        }

        public double ActualHeight
        {
            get
            {
                // With no Height set and no parent, this gives 800 at once, where the platform
                // gives 0 before layout.
                if (!double.IsNaN(Height)) return Height;
                var p = Parent as FrameworkElement;
                return p != null ? Math.Max(0, p.ActualHeight - Margin.Top - Margin.Bottom) : 800;
            }
        }

        public ResourceDictionary Resources
        {
            get { return resources ?? (resources = new ResourceDictionary()); }
            set { resources = value; }
        }

        internal bool HasResources
        {
            get { return resources != null; }
        }

        public event RoutedEventHandler Loaded;
        public event RoutedEventHandler Unloaded;

        public virtual void OnApplyTemplate()
        {
        }

        protected virtual Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }

        /// <summary>The logical children (Content, Children, Child, item containers).</summary>
        internal virtual IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return none; }
        }

        /// <summary>What VisualTreeHelper walks: a template root shows its control's logical children.</summary>
        internal virtual IEnumerable<FrameworkElement> VisualChildren
        {
            get { return TemplatedParent != null ? TemplatedParent.LogicalChildren : LogicalChildren; }
        }

        internal FrameworkElement TemplatedParent;

        internal override DependencyObject InheritanceParent
        {
            get { return Parent; }
        }

        internal override UIElement VisualParent
        {
            get { return Parent as UIElement; }
        }

        /// <summary>Finds a named element in this element's name scope.</summary>
        public object FindName(string name)
        {
            FrameworkElement root = this;
            while (!root.IsNameScope && root.Parent is FrameworkElement) root = (FrameworkElement)root.Parent;
            return Find(root, name, true);
        }

        private static object Find(FrameworkElement el, string name, bool start)
        {
            if (el.Name == name) return el;
            object named;
            if (el.NamedObjects != null && el.NamedObjects.TryGetValue(name, out named)) return named;
            if (el.IsNameScope && !start) return null;
            foreach (FrameworkElement c in el.LogicalChildren)
            {
                object f = Find(c, name, false);
                if (f != null) return f;
            }
            return null;
        }

        public BindingExpressionBase SetBinding(DependencyProperty dp, Binding binding)
        {
            return AddBinding(new BindingExpression(this, dp, null, binding));
        }

        internal BindingExpression AddBinding(BindingExpression be)
        {
            if (bindings == null) bindings = new List<BindingExpression>();
            bindings.RemoveAll(b => b.Matches(be));
            bindings.Add(be);
            be.Attach();
            return be;
        }

        /// <summary>Sets the parent of a logical child; DataContext and Loaded follow.</summary>
        internal void AttachChild(object child)
        {
            var fe = child as FrameworkElement;
            if (fe == null) return;
            fe.SetParent(this);
            if (IsLoadedInternal) fe.SetLoaded(true);
        }

        internal static void DetachChild(object child)
        {
            var fe = child as FrameworkElement;
            if (fe == null) return;
            fe.SetParent(null);
            if (fe.IsLoadedInternal) fe.SetLoaded(false);
        }

        private void SetParent(DependencyObject parent)
        {
            object old = Parent != null ? Parent.GetValue(DataContextProperty) : null;
            Parent = parent;
            InheritedDataContextChanged(old, parent == null ? null : parent.GetValue(DataContextProperty));
        }

        private void InheritedDataContextChanged(object oldValue, object newValue)
        {
            if (bindings != null)
                foreach (BindingExpression b in bindings.ToArray())
                    if (b.BindsDataContext) b.DataContextChanged();
            if (!HasLocalValue(DataContextProperty) && !Equals(oldValue, newValue))
                OnValueChanged(DataContextProperty, oldValue, newValue);
        }

        internal override void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            if (bindings != null)
                foreach (BindingExpression b in bindings.ToArray()) b.TargetChanged(dp, newValue);
            if (dp != DataContextProperty) return;
            if (bindings != null)
                foreach (BindingExpression b in bindings.ToArray())
                    if (!b.BindsDataContext) b.DataContextChanged();
            foreach (FrameworkElement c in LogicalChildren.ToArray()) c.InheritedDataContextChanged(oldValue, newValue);
        }

        /// <summary>Marks the subtree as in (or out of) a live tree and raises Loaded/Unloaded on the UI queue.</summary>
        internal void SetLoaded(bool loaded)
        {
            var changed = new List<FrameworkElement>();
            Mark(this, loaded, changed);
            if (changed.Count == 0) return;
            Dispatcher.BeginInvoke(() =>
            {
                foreach (FrameworkElement el in changed)
                {
                    if (el.IsLoadedInternal != loaded) continue;
                    // the one layout pass: a control's template applied (once), arrange before Loaded, as on the phone
                    if (loaded && el is Controls.Control && !el.templateApplied)
                    {
                        el.templateApplied = true;
                        el.OnApplyTemplate();
                    }
                    if (loaded) el.ArrangeOverride(new Size(el.ActualWidth, el.ActualHeight));
                    RoutedEventHandler h = loaded ? el.Loaded : el.Unloaded;
                    if (h != null) h(el, new RoutedEventArgs { OriginalSource = el });
                }
            });
        }

        private static void Mark(FrameworkElement el, bool loaded, List<FrameworkElement> changed)
        {
            if (el.IsLoadedInternal == loaded) return;
            el.IsLoadedInternal = loaded;
            changed.Add(el);
            foreach (FrameworkElement c in el.LogicalChildren) Mark(c, loaded, changed);
        }
    }
}
