/*
 * Code-behind for a comments page that works through the comments view model from
 * ViewModelLocator.Instance. The constructor registers for the "SubmitCommentComplate" bool
 * message, sets up the view model's title and binds the mask panel to App.Settings. The first
 * arrival on the page asks the view model to load comments, and pressing Enter in the text box
 * submits its text. When a submission succeeds, the message handler scrolls back to the first
 * comment and empties the box. Once the page leaves the back stack, it unregisters that handler
 * and resets the view model.
 */
using Microsoft.Phone.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.OpenAPI.Common;
using CydaLin.Cherry.Phone.Common;
using Newtonsoft.Json;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Messages;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone.Controls;

namespace CydaLin.Cherry.Phone
{
    public partial class CommentsPage : PhoneApplicationPage
    {
        /// <summary>
        /// Stays true for the life of this page instance, so returning to the page from another
        /// page does not reload the comments.
        /// </summary>
        private bool isInitialized; 

        public CommentsPage()
        {
            InitializeComponent();
            Registe();
            ViewModelLocator.Instance.CommentsVM.InitializeTitle();
            this.MaskPanel.DataContext = App.Settings;
        }

        private void Registe()
        {
            // On success the list is scrolled to its first item and the input is cleared; checking
            // the count first keeps Items[0] from being read on an empty list.
            Messenger.Default.Register<bool>(this, "SubmitCommentComplate", (success) =>
            {
                if (success)
                {
                    if (this.LbComments.Items.Count > 0)
                    {
                        this.LbComments.ScrollIntoView(this.LbComments.Items[0]);
                    }
                    this.TxtContext.Text = "";
                }
            });
        }

        private void UnRegiste()
        {
            // Uses the same type and token as Registe, so only that handler is removed.
            Messenger.Default.Unregister<bool>(this, "SubmitCommentComplate");
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if(!isInitialized) 
            {
                isInitialized = true;
                ViewModelLocator.Instance.CommentsVM.RefreshComment();                
                
            }
            StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);

        }

        private void TxtContext_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ViewModelLocator.Instance.CommentsVM.SubmitComment(this.TxtContext.Text);
                // Moves focus off the text box onto the page once the text has been handed to the
                // view model.
                this.Focus();
            }
        }

        protected override void OnRemovedFromJournal(JournalEntryRemovedEventArgs e)
        {
            // Unregistering comes before the reset, so a late completion message no longer reaches
            // this page's list or text box.
            UnRegiste();
            ViewModelLocator.Instance.CommentsVM.Reset();
            base.OnRemovedFromJournal(e);
        }

        private void TxtContext_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Scrolls fully right only when the caret is at the end, as it is while typing at the
            // end, so the newest characters stay visible; edits in the middle keep the current
            // offset.
            if (TxtContext.SelectionStart == TxtContext.Text.Length)
            {
                scrollContext.ScrollToHorizontalOffset(scrollContext.ScrollableWidth);
            }
        }

        ~CommentsPage()
        {
        }
    }
}
