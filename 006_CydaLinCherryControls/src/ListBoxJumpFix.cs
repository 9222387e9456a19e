/*
 * Declares an attached boolean, IsEnabled, default false. Its static setter accepts only a ListBox
 * and stores the value on it with SetValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace CydaLin.Cherry.Controls
{
    /// <summary>
    /// 防止列表项高度不一时滚动跳动
    /// </summary>
    public class ListBoxJumpFix : DependencyObject
    {
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(ListBoxJumpFix), new PropertyMetadata(false));

        public static void SetIsEnabled(ListBox listBox, bool value)
        {
            listBox.SetValue(IsEnabledProperty, value);
        }
    }
}
