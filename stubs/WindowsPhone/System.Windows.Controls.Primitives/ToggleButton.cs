// Stands in for the phone platform types System.Windows.Controls.Primitives.ToggleButton and System.Windows.Controls.RadioButton: a click checks, IsChecked raises Checked.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Controls.Primitives
{
    public class ToggleButton : ButtonBase
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ToggleButton), new PropertyMetadata(false,
                (d, e) => ((ToggleButton)d).OnIsCheckedChanged((bool?)e.NewValue)));

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public event RoutedEventHandler Checked;

        protected override void OnClick()
        {
            OnToggle();
            base.OnClick();
        }

        protected virtual void OnToggle()
        {
            IsChecked = IsChecked != true;
        }

        /// <summary>
        /// Only Checked is raised in this stub, while the platform also raises Unchecked when
        /// IsChecked becomes false and Indeterminate when it becomes null.
        /// </summary>
        internal virtual void OnIsCheckedChanged(bool? value)
        {
            if (value == true && Checked != null) Checked(this, new RoutedEventArgs { OriginalSource = this });
        }
    }
}

namespace System.Windows.Controls
{
    public class RadioButton : Primitives.ToggleButton
    {
        public string GroupName { get; set; }

        protected override void OnToggle()
        {
            IsChecked = true;
        }

        /// <summary>Checking one unchecks the others of its group (same GroupName under the same root, else the same parent).</summary>
        internal override void OnIsCheckedChanged(bool? value)
        {
            if (value == true)
            {
                FrameworkElement scope = this;
                if (string.IsNullOrEmpty(GroupName)) scope = Parent as FrameworkElement;
                else while (scope.Parent is FrameworkElement) scope = (FrameworkElement)scope.Parent;
                IEnumerable<FrameworkElement> all = scope == null ? new FrameworkElement[0]
                    : string.IsNullOrEmpty(GroupName) ? scope.LogicalChildren : Descendants(scope);
                foreach (RadioButton other in all.OfType<RadioButton>().ToArray())
                    if (other != this && other.GroupName == GroupName && other.IsChecked == true) other.IsChecked = false;
            }
            base.OnIsCheckedChanged(value);
        }

        private static IEnumerable<FrameworkElement> Descendants(FrameworkElement el)
        {
            foreach (FrameworkElement c in el.LogicalChildren)
            {
                yield return c;
                foreach (FrameworkElement d in Descendants(c)) yield return d;
            }
        }
    }
}
