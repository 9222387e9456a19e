// Stands in for the phone platform types Microsoft.Phone.Controls.PivotItem and PivotItemEventArgs.
using System;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }

    public class PivotItemEventArgs : EventArgs
    {
        public PivotItemEventArgs(PivotItem item) { Item = item; }
        public PivotItem Item { get; private set; }
    }
}
