/*
 * Holds the form for writing a new feedback message, bound to the shared feedback view model. The
 * typed draft is saved when the app is deactivated and put back when the page loads, so the text
 * survives the app being suspended. The app bar's submit button sends the feedback through the
 * view model. After a successful send, the page steps back once the toast is dismissed. When the
 * page leaves the back stack, it clears the draft, drops its bindings and unsubscribes from the
 * app-wide Deactivated event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Framework.Phone;
namespace CydaLin.Cherry.Phone
{
    public partial class CreateFeedbackPage : PhoneApplicationPage
    {

        public CreateFeedbackPage()
        {
            InitializeComponent();
            DataContext = ViewModelLocator.Instance.FeedBackVM;
            Loaded += CreateFeedbackPage_Loaded;
            // PhoneApplicationService.Current lives as long as the app, so this subscription keeps
            // the page referenced until OnRemovedFromJournal removes it.
            PhoneApplicationService.Current.Deactivated += Current_Deactivated;
        }

        void Current_Deactivated(object sender, DeactivatedEventArgs e)
        {
            Tombstoning.Save("FeedBackContent", ViewModelLocator.Instance.FeedBackVM.FeedBackContent);
        }
        void CreateFeedbackPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Only a non-empty restored draft overwrites the view model; null or empty leaves its
            // current content unchanged.
            var feedBackContent = Tombstoning.Load("FeedBackContent", (string)null);
            if (!string.IsNullOrEmpty(feedBackContent))
            {
                ViewModelLocator.Instance.FeedBackVM.FeedBackContent = feedBackContent;
            }
            txtContent.Focus();
            InitAppBar();

        }

        #region Command
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);
        }
        protected override void OnRemovedFromJournal(System.Windows.Navigation.JournalEntryRemovedEventArgs e)
        {
            // Clearing the shared view model's text stops the next new-feedback page from showing
            // this page's draft.
            ViewModelLocator.Instance.FeedBackVM.FeedBackContent = string.Empty;
            DataContext = null;
            PhoneApplicationService.Current.Deactivated -= Current_Deactivated;
            base.OnRemovedFromJournal(e);
        }
        ApplicationBarIconButton submitButton;
        public void InitAppBar()
        {
            if (ApplicationBar == null)
            {
                ApplicationBar = new ApplicationBar();
                ApplicationBar.Buttons.Clear();
                ApplicationBar.MenuItems.Clear();
                submitButton = new ApplicationBarIconButton(new Uri("/Assets/Images/appbar.check.rest.png", UriKind.Relative));
                submitButton.Text = "提交";
                submitButton.Click += (sender, e) =>
                {
                    // The button stays disabled until the callback runs, so repeated taps cannot
                    // start overlapping submissions.
                    submitButton.IsEnabled = false;
                    ViewModelLocator.Instance.FeedBackVM.CreateFeedBack((msg, isSuccess) =>
                    {
                        ToastPrompt.Show(msg, () =>
                        {
                            // The page goes back only after a success, only while this page is
                            // still the one shown, and only if there is history to return to.
                            if (isSuccess
                             && ThemeHelper.GetCurrentPageSource().Equals("/CreateFeedbackPage.xaml")
                             && NavigationService.CanGoBack)
                                NavigationService.GoBack();
                        });
                        // Focus moves to the page itself, which takes it away from the text box.
                        Focus();
                        submitButton.IsEnabled = true;
                    });
                };

                ApplicationBar.Buttons.Add(submitButton);
				ApplicationBar.Opacity = 0.8;
				ApplicationBar.BackgroundColor = Color.FromArgb(0xcc, 0x00, 0x00, 0x00);
            }
           // Each colour channel is 0xff minus the luminance setting, giving a grey. For example,
           // a luminance of 0x20 gives 0xdf, and 0 gives white.
           ApplicationBar.ForegroundColor = Color.FromArgb(0xff, (byte)(0xff - App.Settings.Basic.Luminance), (byte)(0xff - App.Settings.Basic.Luminance), (byte)(0xff - App.Settings.Basic.Luminance));
        }

        ~CreateFeedbackPage()
        {
        }
        #endregion
    }
}
