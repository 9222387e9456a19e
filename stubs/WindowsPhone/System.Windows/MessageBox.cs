// Stands in for the phone platform types System.Windows.MessageBox, MessageBoxButton and MessageBoxResult: nothing drawn, the answer is OK.
namespace System.Windows
{
    public enum MessageBoxButton { OK = 0, OKCancel = 1 }

    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2 }

    public static class MessageBox
    {
        /// <summary>Host-facing: raised with the text and caption of each box shown.</summary>
        public static event Action<string, string> Shown;

        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Action<string, string> shown = Shown;
            if (shown != null) shown(messageBoxText, caption);
            return MessageBoxResult.OK;
        }
    }
}
