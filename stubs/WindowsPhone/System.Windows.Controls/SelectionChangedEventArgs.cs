// Stands in for the phone platform types System.Windows.Controls.SelectionChangedEventArgs and SelectionChangedEventHandler.
using System.Collections;
using System.Collections.Generic;

namespace System.Windows.Controls
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems)
        {
            RemovedItems = removedItems ?? new List<object>();
            AddedItems = addedItems ?? new List<object>();
        }

        public IList AddedItems { get; private set; }
        public IList RemovedItems { get; private set; }
    }
}
