// Stands in for the phone platform type System.Windows.Controls.Primitives.ButtonBase.
namespace System.Windows.Controls.Primitives
{
    public abstract class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>Host-facing: a finger taps the button (Tap, then Click when enabled).</summary>
        public void PerformClick()
        {
            RaiseTap();
            if (IsEnabled) OnClick();
        }

        protected virtual void OnClick()
        {
            if (Click != null) Click(this, new RoutedEventArgs { OriginalSource = this });
        }
    }
}
