// Stands in for the phone platform type Microsoft.Phone.Controls.PhoneApplicationPage (with the page orientation types).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public enum SupportedPageOrientation { Portrait = 1, Landscape = 2, PortraitOrLandscape = 3 }

    public enum PageOrientation
    {
        None = 0, Portrait = 1, Landscape = 2, PortraitUp = 5, PortraitDown = 9, LandscapeLeft = 18, LandscapeRight = 34
    }

    public class OrientationChangedEventArgs : EventArgs
    {
        public PageOrientation Orientation { get; internal set; }
    }

    public class PhoneApplicationPage : Page
    {
        public IApplicationBar ApplicationBar { get; set; }
        public IDictionary<string, object> State { get; } = new Dictionary<string, object>();
        public SupportedPageOrientation SupportedOrientations { get; set; }
        public PageOrientation Orientation { get; set; } = PageOrientation.PortraitUp;
        /// <summary>
        /// Never raised in this stub, where the orientation stays at its set value, unlike the
        /// platform page, which raises it when the device turns.
        /// </summary>
        public event EventHandler<OrientationChangedEventArgs> OrientationChanged;

        protected virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }

        protected virtual void OnRemovedFromJournal(JournalEntryRemovedEventArgs e)
        {
        }

        internal void BackKeyPress(CancelEventArgs e) { OnBackKeyPress(e); }
        internal void RemovedFromJournal(JournalEntryRemovedEventArgs e) { OnRemovedFromJournal(e); }
    }
}
