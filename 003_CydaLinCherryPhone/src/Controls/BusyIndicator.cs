/*
 * A user control whose visibility follows its IsRunning flag: collapsed when stopped, visible
 * while running.
 */
using System.Windows;
using System.Windows.Controls;

namespace CydaLin.Cherry.Phone.Controls
{
    /// <summary>
    /// 忙碌动画样式
    /// </summary>
    public enum AnimationStyle
    {
        BusyOne
    }

    /// <summary>
    /// 忙碌指示器：运行时显示，停止时隐藏
    /// </summary>
    public class BusyIndicator : UserControl
    {
        private bool isRunning;

        public BusyIndicator()
        {
            // Starts hidden to match isRunning's default of false.
            Visibility = Visibility.Collapsed;
        }

        public AnimationStyle AnimationStyle { get; set; }

        public bool IsRunning
        {
            get
            {
                return isRunning;
            }
            set
            {
                isRunning = value;
                // Visibility is set on every assignment, even when the value doesn't change.
                Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
