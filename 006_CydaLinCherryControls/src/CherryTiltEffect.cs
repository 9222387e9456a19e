/*
 * Declares an attached boolean, IsTiltEnabled, default false, that any DependencyObject can carry.
 * Its static setter stores the value with SetValue.
 */
using System.Windows;

namespace CydaLin.Cherry.Controls
{
    /// <summary>
    /// 点击时的倾斜效果
    /// </summary>
    public class CherryTiltEffect : DependencyObject
    {
        public static readonly DependencyProperty IsTiltEnabledProperty = DependencyProperty.RegisterAttached("IsTiltEnabled", typeof(bool), typeof(CherryTiltEffect), new PropertyMetadata(false));

        public static void SetIsTiltEnabled(DependencyObject source, bool value)
        {
            source.SetValue(IsTiltEnabledProperty, value);
        }
    }
}
