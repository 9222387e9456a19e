/*
 * Code-behind for a share editor page backed by the shared ShareVM. The constructor registers for
 * the "shareComplate" message and prepares editable content, and the Loaded event builds the app
 * bar. Tapping the share button disables it and calls EditableShare; the message re-enables it.
 * Removal from the journal unregisters the message and resets the share state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Media;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Messages;

namespace CydaLin.Cherry.Phone
{
    public partial class SocialSharePage: PhoneApplicationPage
    {
        #region Constructors

        public SocialSharePage()
        {
            InitializeComponent();

            Register();
            this.Loaded += SocialSharePage_Loaded;

            ViewModelLocator.Instance.ShareVM.InitializeEditableContent();

        }

        ~SocialSharePage()
        {
        }

        /// <summary>
        /// The page is the recipient. The handler checks submitButton for null because registration
        /// happens in the constructor, before Loaded has run InitAppBar.
        /// </summary>
        private void Register()
        {
            Messenger.Default.Register<bool>(this, "shareComplate", p =>
            {
                if (this.submitButton != null)
                {
                    this.submitButton.IsEnabled = true;
                }
            });
        }

        private void UnRegister()
        {
            Messenger.Default.Unregister<bool>(this, "shareComplate");
        }
        #endregion

        #region Page Event

        void SocialSharePage_Loaded(object sender, RoutedEventArgs e)
        {
            this.InitAppBar();
        }

        protected override void OnRemovedFromJournal(JournalEntryRemovedEventArgs e)
        {
            this.UnRegister();
            ViewModelLocator.Instance.ShareVM.EditableShareReset();
            base.OnRemovedFromJournal(e);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            CydaLin.Cherry.Phone.Core.StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);
        }


        #endregion

        #region AppBar

        private ApplicationBarIconButton submitButton;

        /// <summary>
        /// The bar and its button are built once, guarded by the null check, but the foreground
        /// colour is recomputed on every call.
        /// </summary>
        public void InitAppBar()
        {
            if (this.ApplicationBar == null)
            {
                this.ApplicationBar = new Microsoft.Phone.Shell.ApplicationBar();

                this.ApplicationBar.Buttons.Clear();
                this.ApplicationBar.MenuItems.Clear();

                this.submitButton = new ApplicationBarIconButton(new Uri("/Assets/Images/appbar.check.rest.png", UriKind.Relative));

                this.submitButton.Text = "分享";
                this.submitButton.Click += (sender, e) =>
                {
                    // Focus moves to the page before the button is disabled and the share is
                    // started.
                    this.Focus();
                    this.submitButton.IsEnabled = false;
                    ViewModelLocator.Instance.ShareVM.EditableShare();
                };
                this.ApplicationBar.Buttons.Add(this.submitButton);

                this.ApplicationBar.Opacity = 0.8;
                // Alpha 204 of 255 gives a black background at 80 percent.
                this.ApplicationBar.BackgroundColor = Color.FromArgb(204, 0, 0, 0);
            }
            // Each channel is 255 minus Basic.Luminance: a luminance of 55 gives grey 200, and 0
            // gives white.
            this.ApplicationBar.ForegroundColor = Color.FromArgb(255, (byte)(255 - App.Settings.Basic.Luminance), (byte)(255 - App.Settings.Basic.Luminance), (byte)(255 - App.Settings.Basic.Luminance));
        }


        #endregion

        private void spLines_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            txtContent.Focus();
        }

        private void borderDelete_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ViewModelLocator.Instance.ShareVM.DeleteImageCommand.Execute(null);
        }

    }
}
