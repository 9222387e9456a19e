/*
 * Lets the user view and change the default email address used for sharing. Each navigation fills
 * the text box from the settings and makes sure the app bar exists. The save button checks the
 * address with TextUtils.IsValidEmail. A valid address is passed to App.Settings.InitializeSocial
 * and a success toast is shown; otherwise the reason from the check is shown. The two focus
 * handlers swap the text colour between the focused and unfocused brushes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Phone.Core;
namespace CydaLin.Cherry.Phone
{
    public partial class EmailShareSettingPage : PhoneApplicationPage
    {

        public EmailShareSettingPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // The box is refilled on every navigation, so edits that were not saved are replaced
            // by the stored address when the user returns.
            txtDefaultEmail.Text = App.Settings.GetDefaultEmailAddress();
            InitAppBar();
            StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);
        }

        #region event 
        private void phoneTxt_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as PhoneTextBox).Foreground = Application.Current.Resources["CherrySearchContentFocusedBrush"] as SolidColorBrush;
        }
        private void phoneTxt_LostFocus(object sender, RoutedEventArgs e)
        {
            (sender as PhoneTextBox).Foreground = Application.Current.Resources["CherrySearchContentUnFocusedBrush"] as SolidColorBrush;

        }
        #endregion

        ApplicationBarIconButton submitButton;

        public void InitAppBar()
        {
            if (ApplicationBar == null)
            {
                ApplicationBar = new ApplicationBar();
                ApplicationBar.Buttons.Clear();
                ApplicationBar.MenuItems.Clear();
                submitButton = new ApplicationBarIconButton(new Uri("/Assets/Images/appbar.check.rest.png", UriKind.Relative));
                submitButton.Text = "保存";
                submitButton.Click += (sender, e) =>
                {
                    submitButton.IsEnabled = false;
                    // The validator writes its explanation into invalidReason through the ref
                    // argument. That text is what the failure toast shows.
                    string invalidReason = string.Empty;
                    var emailAddress = txtDefaultEmail.Text;
                    if (TextUtils.IsValidEmail(emailAddress, ref invalidReason))
                    {
                        // Settings change only when the address passes validation; an invalid
                        // entry leaves the stored address unchanged.
                        App.Settings.InitializeSocial(emailAddress);
                        ToastPrompt.Show("保存成功", null);
                    }
                    else
                    {
                        ToastPrompt.Show(invalidReason, null);
                    }
                    // The handler does all its work synchronously, so the button is re-enabled
                    // before the tap handler returns.
                    submitButton.IsEnabled = true;
                };
                ApplicationBar.Buttons.Add(submitButton);
				ApplicationBar.Opacity = 0.8;
				ApplicationBar.BackgroundColor = Color.FromArgb(0xcc, 0x00, 0x00, 0x00);
            }
            // Foreground grey is 0xff minus the luminance per channel; a luminance of 0x40 gives
            // 0xbf.
            ApplicationBar.ForegroundColor = Color.FromArgb(0xff, (byte)(0xff - App.Settings.Basic.Luminance), (byte)(0xff - App.Settings.Basic.Luminance), (byte)(0xff - App.Settings.Basic.Luminance));
        }
    }
}
