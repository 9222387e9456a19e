using Microsoft.Phone.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace CydaLin.Cherry.Framework
{
    /// <summary>
    /// Phone application frame navigation service.
    /// </summary>
    public class ApplicationFrameNavigationService : INavigationService
    {
        private readonly PhoneApplicationFrame frame;
        
        private bool isNavigating;
        private bool isResetNavigation;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationFrameNavigationService"/> class.
        /// </summary>
        /// <param name="frame">The frame.</param>
        public ApplicationFrameNavigationService(PhoneApplicationFrame frame)
        {
            this.frame = frame;
            // These handlers keep isNavigating in step with the frame, and Navigate and GoBack are
            // refused while it is set.
            this.frame.Navigating += frame_Navigating;
            this.frame.Navigated += frame_Navigated;
            this.frame.NavigationFailed += (s, e) => isNavigating = false;
            this.frame.NavigationStopped += (s, e) => isNavigating = false;
        }

        /// <summary>
        /// Handles the Navigated event of the frame control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Navigation.NavigationEventArgs"/> instance containing the event data.</param>
        private void frame_Navigated(object sender, NavigationEventArgs e)
        {
            // Any completed navigation clears the flag, whichever call started it.
            isNavigating = false;
        }

        /// <summary>
        /// Handles the Navigating event of the frame control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Navigation.NavigatingCancelEventArgs"/> instance containing the event data.</param>
        private void frame_Navigating(
            object sender,
            NavigatingCancelEventArgs e)
        {
            // A pending reset is used up by exactly one Navigating event, and that navigation is
            // not counted as in progress.
            if (isResetNavigation)
            {
                isResetNavigation = false;
                isNavigating = false;
                return;
            }

            isNavigating = true;
        }

        /// <summary>
        /// Resets the state of the navigating.
        /// </summary>
        public void ResetNavigatingState()
        {
            // Takes effect at the next Navigating event, not immediately; isNavigating keeps its
            // value until then.
            this.isResetNavigation = true;
        }

        /// <summary>
        /// Gets a value indicating whether this instance can go back.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can go back; otherwise, <c>false</c>.
        /// </value>
        public bool CanGoBack
        {
            get { return this.frame.CanGoBack; }
        }

        /// <summary>
        /// Gets the current source.
        /// </summary>
        /// <value>
        /// The current source.
        /// </value>
        public Uri CurrentSource
        {
            get { return this.frame.CurrentSource; }
        }

        /// <summary>
        /// Navigates the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public Boolean Navigate(Uri source)
        {
            // Returns false without navigating when the target equals the current URI or a
            // navigation is still in progress.
            if (CurrentSource == source || isNavigating)
            {
                return false;
            }

            return this.frame.Navigate(source);
        }

        /// <summary>
        /// Goes back.
        /// </summary>
        public void GoBack()
        {
            // Does nothing at all when a navigation is pending or there is no back entry.
            if (!isNavigating && this.frame.CanGoBack)
            {
                this.frame.GoBack();
            }
        }

        /// <summary>
        /// Removes the back entry.
        /// </summary>
        public void RemoveBackEntry()
        {
            this.frame.RemoveBackEntry();
        }

        /// <summary>
        /// Backs to first page.
        /// </summary>
        public void BackToFirstPage()
        {
            // RemoveBackEntry drops the newest entry, so only the oldest entry is left. An empty
            // or single-entry stack is left as it is.
            while (this.frame.BackStack.Count() > 1)
            {
                this.frame.RemoveBackEntry();
            }
        }

        /// <summary>
        /// Clears the back stack.
        /// </summary>
        public void ClearBackStack()
        {
            while (this.frame.BackStack.Any())
            {
                this.frame.RemoveBackEntry();    
            }
        }

        /// <summary>
        /// Gets the current frame.
        /// </summary>
        /// <value>
        /// The current frame.
        /// </value>
        public PhoneApplicationFrame CurrentFrame
        {
            get { return this.frame; }
        }
    }
}
