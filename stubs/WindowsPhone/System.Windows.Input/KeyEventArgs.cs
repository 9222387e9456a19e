// Stands in for the phone platform type System.Windows.Input.KeyEventArgs (with KeyEventHandler and Key).
using System.Windows;

namespace System.Windows.Input
{
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public sealed class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; set; }
    }

    public enum Key
    {
        None = 0,
        Enter = 3
    }
}
