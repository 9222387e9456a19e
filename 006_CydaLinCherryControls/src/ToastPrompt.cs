using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CydaLin.Cherry.Controls
{
    /// <summary>
    /// 在当前页面上方短暂显示的提示信息
    /// </summary>
    public class ToastPrompt : Control
    {
        /// <summary>
        /// 提示显示的时间
        /// </summary>
        private const int ShowMilliseconds = 2000;

        /// <summary>
        /// 显示提示时引发，sender为显示的ToastPrompt
        /// </summary>
        public static event EventHandler Shown;

        public string Message { get; private set; }

        /// <summary>
        /// 显示提示，提示消失后执行onClosed
        /// </summary>
        /// <remarks>
        /// Callers come from worker threads and task callbacks, so the toast is always shown through
        /// the UI dispatcher.
        /// </remarks>
        public static void Show(string message, Action onClosed = null)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                ToastPrompt toast = new ToastPrompt() { Message = message };

                if (Shown != null)
                {
                    Shown(toast, EventArgs.Empty);
                }

                DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(ShowMilliseconds) };
                timer.Tick += (sender, e) =>
                {
                    timer.Stop();

                    if (onClosed != null)
                    {
                        onClosed();
                    }
                };
                timer.Start();
            });
        }
    }
}
