// Stands in for the phone platform types System.Windows.Controls.ListBox and ListBoxItem: containers sit in a ScrollViewer, a tap selects.
using System.Windows.Controls.Primitives;

namespace System.Windows.Controls
{
    public class ListBox : Selector
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ListBoxItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is ListBoxItem;
        }

        internal override FrameworkElement WrapHost(Panel panel)
        {
            return new ScrollViewer { Content = panel };
        }

        /// <summary>
        /// Does nothing here; the platform scrolls the list until the item's container is in view.
        /// </summary>
        public void ScrollIntoView(object item)
        {
        }
    }

    public class ListBoxItem : ContentControl
    {
        public ListBoxItem()
        {
            Tap += (s, e) =>
            {
                ListBox owner = Owner;
                if (owner != null) owner.SelectedIndex = owner.ItemContainerGenerator.Containers.IndexOf(this);
            };
        }

        private ListBox Owner
        {
            get
            {
                for (DependencyObject p = Parent; p != null; p = (p as FrameworkElement)?.Parent)
                    if (p is ListBox) return (ListBox)p;
                return null;
            }
        }
    }
}
