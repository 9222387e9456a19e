// Stands in for the phone platform types Microsoft.Phone.Shell.SystemTray and ProgressIndicator (kept per page, nothing drawn).
using System.Windows;

namespace Microsoft.Phone.Shell
{
    /// <summary>
    /// These are plain properties in this stub, not dependency properties as on the phone, so
    /// bindings on them do not work.
    /// </summary>
    public class ProgressIndicator : DependencyObject
    {
        public string Text { get; set; }
        public bool IsIndeterminate { get; set; }
        public bool IsVisible { get; set; }
    }

    public static class SystemTray
    {
        public static readonly DependencyProperty ProgressIndicatorProperty =
            DependencyProperty.RegisterAttached("ProgressIndicator", typeof(ProgressIndicator), typeof(SystemTray), null);

        public static void SetProgressIndicator(DependencyObject element, ProgressIndicator progressIndicator)
        {
            element.SetValue(ProgressIndicatorProperty, progressIndicator);
        }
    }
}
