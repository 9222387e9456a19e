// Stands in for the Windows Phone Toolkit type Microsoft.Phone.Controls.ToggleSwitch: a tap flips IsChecked (bound two-way by the page).
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class ToggleSwitch : ContentControl
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ToggleSwitch), new PropertyMetadata(false));

        public ToggleSwitch()
        {
            Tap += (sender, e) => PerformClick();
        }

        public object Header { get; set; }

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        /// <summary>Host-facing: the user flips the switch.</summary>
        public void PerformClick()
        {
            if (!IsEnabled) return;
            IsChecked = IsChecked != true;
        }
    }
}
