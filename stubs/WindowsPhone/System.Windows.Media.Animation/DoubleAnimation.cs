// Stands in for the phone platform types System.Windows.Media.Animation.DoubleAnimation, DoubleAnimationUsingKeyFrames and the double key frames.
using System.Collections.ObjectModel;
using System.Linq;

namespace System.Windows.Media.Animation
{
    /// <summary>
    /// Holds double animation settings and key frames as plain data with no interpolation. Unlike
    /// the platform DoubleAnimation, it has no By property.
    /// </summary>
    public sealed class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }
        public IEasingFunction EasingFunction { get; set; }
    }

    public sealed class DoubleAnimationUsingKeyFrames : Timeline
    {
        private readonly DoubleKeyFrameCollection keyFrames = new DoubleKeyFrameCollection();
        public DoubleKeyFrameCollection KeyFrames { get { return keyFrames; } }

        /// <summary>The value of the latest key frame.</summary>
        internal double? LastValue
        {
            get { return keyFrames.Count == 0 ? (double?)null : keyFrames.OrderBy(k => k.KeyTime.TimeSpan).Last().Value; }
        }
    }

    public sealed class DoubleKeyFrameCollection : Collection<DoubleKeyFrame>
    {
    }

    public abstract class DoubleKeyFrame : DependencyObject
    {
        public KeyTime KeyTime { get; set; }
        public double Value { get; set; }
    }

    public sealed class EasingDoubleKeyFrame : DoubleKeyFrame
    {
        public IEasingFunction EasingFunction { get; set; }
    }

    public sealed class SplineDoubleKeyFrame : DoubleKeyFrame
    {
    }

    public struct KeyTime
    {
        public TimeSpan TimeSpan { get; private set; }

        public static KeyTime FromTimeSpan(TimeSpan timeSpan)
        {
            return new KeyTime { TimeSpan = timeSpan };
        }
    }
}
