// Stands in for the phone platform type System.Windows.RoutedEventArgs (with RoutedEventHandler).
namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; set; }
    }
}
