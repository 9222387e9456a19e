// Stands in for the phone platform type Microsoft.Phone.Controls.PhoneApplicationFrame (and the Toolkit's TransitionFrame): back stack and the back key.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : Frame
    {
        public IEnumerable<JournalEntry> BackStack
        {
            get { return NavigationService.BackStack; }
        }

        public JournalEntry RemoveBackEntry()
        {
            return NavigationService.RemoveBackEntry();
        }

        /// <summary>Host-facing: the back key. The page may cancel it; else the frame goes back.
        /// False when nothing is left to go back to (the phone would close the app).</summary>
        public bool PressBack()
        {
            var e = new CancelEventArgs();
            var page = Content as PhoneApplicationPage;
            if (page != null) page.BackKeyPress(e);
            if (e.Cancel) return true;
            if (!CanGoBack) return false;
            GoBack();
            return true;
        }
    }

    public class TransitionFrame : PhoneApplicationFrame
    {
    }
}
