/*
 * Lists share targets from ShareVM, which is set up for the given ShareSourceType before the
 * control's XAML is loaded. Choosing an entry raises GoShare. IsGoMoreShare is true for an entry
 * whose AccountType is None. For any other entry it is false, and ShareVM.LetUsShare is then
 * called for that entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Service.Settings;
using CydaLin.Cherry.Phone.Models;

namespace CydaLin.Cherry.Phone.Controls
{
    public partial class SharePanel : UserControl
    {

        public SharePanel(ShareSourceType type)
        {
            ViewModelLocator.Instance.ShareVM.InitializeShareItems(type);
            // Required to initialize variables
            InitializeComponent();

            this.DataContext = ViewModelLocator.Instance.ShareVM;
        }

        public event EventHandler<ShareEventArgs> GoShare;
        public void OnGoShare(object sender, ShareEventArgs e)
        {
            EventHandler<ShareEventArgs> handler = this.GoShare;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        

        private void lbShares_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // -1 comes from the reset at the end of this handler and is ignored.
            if (this.lbShares.SelectedIndex == -1) return;

            // Uses SelectedIndex to index ShareVM.Items, so the list must show those items in the
            // same order.
            ThirdPartyBindItem selectItem = ViewModelLocator.Instance.ShareVM.Items[lbShares.SelectedIndex];

            if (selectItem.AccountType == ThirdPartyBindType.None)
            {
               
                OnGoShare(this, new ShareEventArgs { IsGoMoreShare = true });

            }
            else
            {
                // Listeners are notified before LetUsShare is called for the chosen account.
                OnGoShare(this, new ShareEventArgs { IsGoMoreShare = false });
                
                ViewModelLocator.Instance.ShareVM.LetUsShare(selectItem);
            }

            // Clearing the selection lets the same entry be chosen again.
            this.lbShares.SelectedIndex = -1;
        }
    }

    public class ShareEventArgs : EventArgs
    {
        public bool IsGoMoreShare
        {
            get;
            set;
        }
    }
}
