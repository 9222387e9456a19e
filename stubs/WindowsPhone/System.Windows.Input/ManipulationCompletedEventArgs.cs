// Stands in for the phone platform type System.Windows.Input.ManipulationCompletedEventArgs (with ManipulationVelocities).
using System.Windows;

namespace System.Windows.Input
{
    public sealed class ManipulationCompletedEventArgs : RoutedEventArgs
    {
        public ManipulationVelocities FinalVelocities { get; set; }
        public Point ManipulationOrigin { get; set; }
    }

    public sealed class ManipulationVelocities
    {
        public Point LinearVelocity { get; set; }
    }
}
