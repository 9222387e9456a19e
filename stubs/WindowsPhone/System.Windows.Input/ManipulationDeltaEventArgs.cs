// Stands in for the phone platform type System.Windows.Input.ManipulationDeltaEventArgs (with ManipulationDelta).
using System.Windows;

namespace System.Windows.Input
{
    public sealed class ManipulationDeltaEventArgs : RoutedEventArgs
    {
        public ManipulationDelta CumulativeManipulation { get; set; }
    }

    public sealed class ManipulationDelta
    {
        public Point Translation { get; set; }
    }
}
