// Stands in for the phone platform types System.Windows.Controls.Panel and UIElementCollection.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls
{
    [ContentProperty("Children")]
    public abstract class Panel : FrameworkElement
    {
        protected Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; private set; }
        /// <summary>
        /// Background is a plain property here, not a dependency property as on the platform.
        /// </summary>
        public Brush Background { get; set; }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return Children.OfType<FrameworkElement>(); }
        }
    }

    public sealed class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            owner.AttachChild(item);
        }

        protected override void SetItem(int index, UIElement item)
        {
            FrameworkElement.DetachChild(this[index]);
            base.SetItem(index, item);
            owner.AttachChild(item);
        }

        protected override void RemoveItem(int index)
        {
            UIElement old = this[index];
            base.RemoveItem(index);
            FrameworkElement.DetachChild(old);
        }

        protected override void ClearItems()
        {
            UIElement[] old = this.ToArray();
            base.ClearItems();
            foreach (UIElement e in old) FrameworkElement.DetachChild(e);
        }
    }
}
