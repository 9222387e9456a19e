// Stands in for the phone platform easing types of System.Windows.Media.Animation (kept as settings: animations jump to their end).
namespace System.Windows.Media.Animation
{
    public interface IEasingFunction
    {
    }

    public enum EasingMode { EaseOut, EaseIn, EaseInOut }

    public abstract class EasingFunctionBase : DependencyObject, IEasingFunction
    {
        public EasingMode EasingMode { get; set; }
    }

    public sealed class ExponentialEase : EasingFunctionBase
    {
        public double Exponent { get; set; }
    }

    public sealed class CubicEase : EasingFunctionBase
    {
    }

    public sealed class PowerEase : EasingFunctionBase
    {
        public double Power { get; set; }
    }
}
