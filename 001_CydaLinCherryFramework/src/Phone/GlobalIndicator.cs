using System;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace CydaLin.Cherry.Framework.Phone
{
    /// <summary>
    /// 全局忙碌指示：当前页面系统托盘上的进度条。可从任意线程调用。
    /// </summary>
    public class GlobalIndicator
    {
        private static readonly GlobalIndicator instance = new GlobalIndicator();

        private PhoneApplicationFrame frame;
        private ProgressIndicator indicator;

        public static GlobalIndicator Instance
        {
            get { return instance; }
        }

        public void Initialize(PhoneApplicationFrame frame)
        {
            this.frame = frame;
            if (indicator == null)
            {
                indicator = new ProgressIndicator();
            }
        }

        /// <summary>
        /// Shows the message on the current page's tray; isShowPercent shows the moving bar too.
        /// </summary>
        public void StartBusy(string message = "", bool isShowPercent = false)
        {
            Run(() =>
            {
                // before the first page there is no tray to show it on
                if (frame.Content is DependencyObject)
                    SystemTray.SetProgressIndicator((DependencyObject)frame.Content, indicator);
                indicator.Text = message;
                indicator.IsIndeterminate = isShowPercent;
                indicator.IsVisible = true;
            });
        }

        /// <summary>
        /// Hides the indicator; harmless when it is not shown.
        /// </summary>
        public void StopBusy()
        {
            Run(() => indicator.IsVisible = false);
        }

        /// <summary>
        /// Does nothing before Initialize (no frame yet).
        /// </summary>
        private void Run(Action action)
        {
            if (frame == null)
                return;
            if (frame.Dispatcher.CheckAccess())
                action();
            else
                frame.Dispatcher.BeginInvoke(action);
        }
    }
}
