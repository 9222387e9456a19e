// Stands in for the phone platform types System.Windows.VisualStateManager, VisualStateGroup, VisualState and VisualStateChangedEventArgs: groups only, no state changes.
using System.Collections;
using System.Collections.Generic;

namespace System.Windows
{
    public class VisualStateManager : DependencyObject
    {
        private static readonly DependencyProperty GroupsProperty =
            DependencyProperty.RegisterAttached("VisualStateGroups", typeof(IList), typeof(VisualStateManager), null);

        public static IList GetVisualStateGroups(FrameworkElement obj)
        {
            return (IList)GetGroups(obj);
        }

        internal static IList<VisualStateGroup> GetGroups(FrameworkElement obj)
        {
            var list = obj.GetValue(GroupsProperty) as List<VisualStateGroup>;
            if (list == null) obj.SetValue(GroupsProperty, list = new List<VisualStateGroup>());
            return list;
        }
    }

    /// <summary>A group the code hooks; no state change happens here (nothing scrolls), so its events are never raised.</summary>
    public class VisualStateGroup : DependencyObject
    {
        public string Name { get; set; }
        public event EventHandler<VisualStateChangedEventArgs> CurrentStateChanging;
        public event EventHandler<VisualStateChangedEventArgs> CurrentStateChanged;
    }

    public class VisualState : DependencyObject
    {
        public string Name { get; set; }
    }

    public class VisualStateChangedEventArgs : EventArgs
    {
        public VisualState NewState { get; set; }
    }
}
