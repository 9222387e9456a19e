// Stands in for the phone platform type System.Windows.Media.Animation.Storyboard: Begin sets each end value at once, Completed follows on the UI dispatcher.
using System.Collections.Generic;
using System.Reflection;

namespace System.Windows.Media.Animation
{
    /// <summary>
    /// Sets each targeted property straight to its end value in Begin rather than animating it over
    /// Duration. BeginTime, RepeatBehavior and easing are never read, and children with
    /// unresolvable targets are skipped. Completed waits for the next dispatcher pump and is
    /// dropped if Stop, Pause or another Begin comes first. Pause keeps the end values, and there
    /// is no Resume.
    /// </summary>
    public sealed class Storyboard : Timeline
    {
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.RegisterAttached("Target", typeof(DependencyObject), typeof(Storyboard), new PropertyMetadata(null));
        public static readonly DependencyProperty TargetPropertyProperty =
            DependencyProperty.RegisterAttached("TargetProperty", typeof(PropertyPath), typeof(Storyboard), new PropertyMetadata(null));

        private readonly TimelineCollection children = new TimelineCollection();
        private readonly List<Action> undo = new List<Action>();
        private int run;

        public TimelineCollection Children { get { return children; } }

        public static void SetTarget(Timeline timeline, DependencyObject target)
        {
            timeline.SetValue(TargetProperty, target);
        }

        public static void SetTargetProperty(Timeline element, PropertyPath path)
        {
            element.SetValue(TargetPropertyProperty, path);
        }

        public static PropertyPath GetTargetProperty(Timeline element)
        {
            return (PropertyPath)element.GetValue(TargetPropertyProperty);
        }

        public void Begin()
        {
            int current = ++run;
            undo.Clear();
            var restoreAtEnd = new List<Action>();
            foreach (Timeline child in children)
            {
                Slot slot = Slot.Resolve(child.GetValue(TargetProperty) as DependencyObject, GetTargetProperty(child));
                if (slot == null) continue;
                object before = slot.Get();
                double? end = child is DoubleAnimation ? ((DoubleAnimation)child).To
                    : child is DoubleAnimationUsingKeyFrames ? ((DoubleAnimationUsingKeyFrames)child).LastValue : null;
                // AutoReverse lands on From instead of playing forward then back, and leaves the
                // property as it was when From is unset.
                if (AutoReverse || child.AutoReverse)
                    end = child is DoubleAnimation && ((DoubleAnimation)child).From.HasValue ? ((DoubleAnimation)child).From : null;
                if (end == null) continue;
                slot.Set(end.Value);
                Action restore = () => { if (Equals(slot.Get(), end.Value)) slot.Set(before); };
                undo.Add(restore);
                if (FillBehavior == FillBehavior.Stop || child.FillBehavior == FillBehavior.Stop) restoreAtEnd.Add(restore);
            }
            Dispatcher.BeginInvoke(() =>
            {
                if (current != run) return;
                restoreAtEnd.ForEach(a => a());
                foreach (Timeline child in children) child.RaiseCompleted();
                RaiseCompleted();
            });
        }

        /// <summary>Stops without Completed and puts back the values the animations set.</summary>
        public void Stop()
        {
            run++;
            undo.ForEach(a => a());
            undo.Clear();
        }

        public void Pause()
        {
            run++;
        }

        /// <summary>One animated property: a dependency property, else a CLR property.</summary>
        private sealed class Slot
        {
            public Func<object> Get;
            public Action<object> Set;

            public static Slot Resolve(DependencyObject target, PropertyPath path)
            {
                if (target == null || path == null) return null;
                if (path.Property != null) return For(target, path.Property);
                string[] parts = path.Path.Split(new[] { ")." }, StringSplitOptions.None);
                object owner = target;
                for (int i = 0; owner != null; i++)
                {
                    string part = parts[i].Trim('(', ')');
                    string name = part.Substring(part.LastIndexOf('.') + 1);
                    Slot slot = Find(owner, name);
                    if (slot == null) return null;
                    if (i == parts.Length - 1) return slot;
                    owner = slot.Get();
                }
                return null;
            }

            private static Slot Find(object owner, string name)
            {
                DependencyObject d = owner as DependencyObject;
                DependencyProperty dp = d != null ? DependencyProperty.Find(owner.GetType(), name) : null;
                if (dp != null) return For(d, dp);
                PropertyInfo p = owner.GetType().GetProperty(name);
                if (p == null) return null;
                return new Slot { Get = () => p.GetValue(owner), Set = v => p.SetValue(owner, Convert.ChangeType(v, p.PropertyType)) };
            }

            private static Slot For(DependencyObject d, DependencyProperty dp)
            {
                return new Slot { Get = () => d.GetValue(dp), Set = v => d.SetValue(dp, v) };
            }
        }
    }
}
