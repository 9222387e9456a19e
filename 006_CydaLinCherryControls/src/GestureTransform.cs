/*
 * Maps picture gestures onto one shared CompositeTransform: rotation in 90-degree steps, scale
 * kept between 1 and 4, and translation that applies only while zoomed in. PinchStartedAction must
 * come before the pinch deltas, because each delta scales the value captured there. SetScale
 * recentres the picture whenever the scale falls back to 1.
 */
using System;
using System.Windows.Media;
using Microsoft.Phone.Controls;

namespace CydaLin.Cherry.Controls
{
    /// <summary>
    /// 看图页面的手势变换：旋转、双击缩放、拖动、两指缩放及快速滑动
    /// </summary>
    public class GestureTransform
    {
        private const double MinScale = 1.0;
        private const double MaxScale = 4.0;
        private const double DoubleTapScale = 2.0;

        /// <summary>
        /// 快速滑动后图片继续移动的时间（秒）
        /// </summary>
        private const double FlickSeconds = 0.1;

        private readonly CompositeTransform transform;
        private double initialScale;

        public GestureTransform(CompositeTransform transform)
        {
            this.transform = transform;
        }

        /// <summary>
        /// 向左旋转90度
        /// </summary>
        public void RotateLeft()
        {
            // Adding 270 instead of subtracting 90 keeps the angle non-negative for starts of 0 to
            // 359: 0 becomes 270, and 90 becomes 0.
            transform.Rotation = (transform.Rotation + 270) % 360;
        }

        /// <summary>
        /// 向右旋转90度
        /// </summary>
        public void RotateRight()
        {
            transform.Rotation = (transform.Rotation + 90) % 360;
        }

        /// <summary>
        /// Tap and hold belong to the page (bottom bar, context), the picture stays as it is.
        /// </summary>
        public void TapAction()
        {
        }

        public void HoldAction()
        {
        }

        /// <summary>
        /// 双击在原始大小与放大之间切换
        /// </summary>
        public void DoubleTapAction()
        {
            // Any zoom above 1 returns to 1, and a picture at 1 jumps to 2.
            SetScale(transform.ScaleX > MinScale ? MinScale : DoubleTapScale);
        }

        /// <summary>
        /// 放大后才能拖动
        /// </summary>
        public void DragDeltaAction(DragDeltaGestureEventArgs e)
        {
            Move(e.HorizontalChange, e.VerticalChange);
        }

        public void PinchStartedAction()
        {
            initialScale = transform.ScaleX;
        }

        public void PinchDeltaAction(PinchGestureEventArgs e)
        {
            // The ratio scales the value from pinch start, not the current one, and the result is
            // then clamped. A start of 2 with ratio 3 gives 6, clamped to 4. Without
            // PinchStartedAction, initialScale is 0 and the result is 1.
            SetScale(Math.Min(MaxScale, Math.Max(MinScale, initialScale * e.DistanceRatio)));
        }

        public void FlickAction(FlickGestureEventArgs e)
        {
            // Velocity times 0.1 s: a flick at 1500 px/s moves the picture 150 px in a single
            // step, with no animation.
            Move(e.HorizontalVelocity * FlickSeconds, e.VerticalVelocity * FlickSeconds);
        }

        private void Move(double x, double y)
        {
            // ScaleX stands for both axes, since SetScale always sets them together.
            if (transform.ScaleX <= MinScale)
            {
                return;
            }

            transform.TranslateX += x;
            transform.TranslateY += y;
        }

        /// <summary>
        /// Back at the original size the picture is centred again.
        /// </summary>
        private void SetScale(double scale)
        {
            transform.ScaleX = scale;
            transform.ScaleY = scale;

            if (scale <= MinScale)
            {
                transform.TranslateX = 0;
                transform.TranslateY = 0;
            }
        }
    }
}
