// Stands in for the phone platform types System.Windows.Controls.SelectionChangedEventArgs and SelectionChangedEventHandler.
namespace System.Windows.Controls
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }
}
