// Stands in for the Windows Phone Toolkit type Microsoft.Phone.Controls.ToggleSwitch: a tap flips IsChecked, which raises Checked/Unchecked.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class ToggleSwitch : ContentControl
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ToggleSwitch), new PropertyMetadata(false,
                (d, e) => ((ToggleSwitch)d).OnIsCheckedChanged((bool?)e.NewValue)));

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

        public event EventHandler<RoutedEventArgs> Checked;
        public event EventHandler<RoutedEventArgs> Unchecked;
        public event EventHandler<RoutedEventArgs> Click;

        /// <summary>Host-facing: the user flips the switch.</summary>
        public void PerformClick()
        {
            if (!IsEnabled) return;
            IsChecked = IsChecked != true;
            if (Click != null) Click(this, new RoutedEventArgs { OriginalSource = this });
        }

        private void OnIsCheckedChanged(bool? value)
        {
            EventHandler<RoutedEventArgs> handler = value == true ? Checked : Unchecked;
            if (handler != null) handler(this, new RoutedEventArgs { OriginalSource = this });
        }
    }
}
