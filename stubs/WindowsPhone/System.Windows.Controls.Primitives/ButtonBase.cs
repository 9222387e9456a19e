// Stands in for the phone platform type System.Windows.Controls.Primitives.ButtonBase: Click, then its Command.
namespace System.Windows.Controls.Primitives
{
    public abstract class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        private bool clicking;

        protected ButtonBase()
        {
            // a finger on the button, or on what it shows, clicks it
            Tap += (s, e) => { if (!clicking && IsEnabled) OnClick(); };
        }

        public System.Windows.Input.ICommand Command { get; set; }
        public object CommandParameter { get; set; }

        /// <summary>Host-facing: a finger taps the button (Tap, then Click when enabled).</summary>
        public void PerformClick()
        {
            clicking = true;
            try { RaiseTap(); }
            finally { clicking = false; }
            if (IsEnabled) OnClick();
        }

        protected virtual void OnClick()
        {
            if (Click != null) Click(this, new RoutedEventArgs { OriginalSource = this });
            if (Command != null && Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter);
        }
    }
}
