// Stands in for the phone platform types System.Windows.VisualStateManager, VisualStateGroup, VisualState and VisualStateChangedEventArgs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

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

        /// <summary>Moves the group holding the state (on the control's template root) to it, raising Changing/Changed.</summary>
        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            FrameworkElement root = control.TemplateRoot ?? control;
            foreach (VisualStateGroup g in GetGroups(root))
            {
                VisualState s = g.States.FirstOrDefault(x => x.Name == stateName);
                if (s == null) continue;
                g.GoTo(control, s);
                return true;
            }
            return false;
        }
    }

    public class VisualStateGroup : DependencyObject
    {
        internal readonly List<VisualState> States = new List<VisualState>();

        public string Name { get; set; }
        public VisualState CurrentState { get; private set; }
        public event EventHandler<VisualStateChangedEventArgs> CurrentStateChanging;
        public event EventHandler<VisualStateChangedEventArgs> CurrentStateChanged;

        internal void GoTo(Control control, VisualState state)
        {
            var e = new VisualStateChangedEventArgs { OldState = CurrentState, NewState = state, Control = control };
            if (CurrentStateChanging != null) CurrentStateChanging(this, e);
            CurrentState = state;
            if (CurrentStateChanged != null) CurrentStateChanged(this, e);
        }
    }

    public class VisualState : DependencyObject
    {
        public string Name { get; set; }
    }

    public class VisualStateChangedEventArgs : EventArgs
    {
        public VisualState OldState { get; set; }
        public VisualState NewState { get; set; }
        public Control Control { get; set; }
    }
}
