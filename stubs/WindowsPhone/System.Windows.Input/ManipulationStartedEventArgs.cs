// Stands in for the phone platform type System.Windows.Input.ManipulationStartedEventArgs.
using System.Windows;

namespace System.Windows.Input
{
    public sealed class ManipulationStartedEventArgs : RoutedEventArgs
    {
        public UIElement ManipulationContainer { get; set; }
        public Point ManipulationOrigin { get; set; }
    }
}
