// Stands in for the Windows Phone Toolkit types Microsoft.Phone.Controls.ContextMenu, ContextMenuService and MenuItem: the menu is never shown, a menu item's tap raises Click.
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class ContextMenu : ItemsControl
    {
        public bool IsZoomEnabled { get; set; } = true;
        public bool IsFadeEnabled { get; set; } = true;
    }

    public static class ContextMenuService
    {
        public static readonly DependencyProperty ContextMenuProperty =
            DependencyProperty.RegisterAttached("ContextMenu", typeof(ContextMenu), typeof(ContextMenuService), new PropertyMetadata(null));

        public static ContextMenu GetContextMenu(DependencyObject element)
        {
            return (ContextMenu)element.GetValue(ContextMenuProperty);
        }

        public static void SetContextMenu(DependencyObject element, ContextMenu value)
        {
            element.SetValue(ContextMenuProperty, value);
        }
    }

    public class MenuItem : ItemsControl
    {
        public MenuItem()
        {
            Tap += (sender, e) => PerformClick();
        }

        public object Header { get; set; }

        public event RoutedEventHandler Click;

        /// <summary>Host-facing: the user picks this menu item.</summary>
        public void PerformClick()
        {
            if (IsEnabled && Click != null) Click(this, new RoutedEventArgs { OriginalSource = this });
        }
    }
}
