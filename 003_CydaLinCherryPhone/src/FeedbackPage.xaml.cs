/*
 * Lists the user's feedback entries from the shared feedback view model, reloading them on every
 * navigation to the page. Its app bar button opens the page for writing new feedback. Selecting an
 * entry passes it to the view model's GotoDetails and then clears the selection.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Service.Models;
using System.Windows.Media;
using CydaLin.Cherry.Phone.Core;
namespace CydaLin.Cherry.Phone
{
	public partial class FeedbackPage : PhoneApplicationPage
	{
	public FeedbackPage()
	{
		InitializeComponent();
        DataContext = ViewModelLocator.Instance.FeedBackVM;
        MaskPanel.DataContext = ViewModelLocator.Instance.Settings;
        Loaded += FeedbackPage_Loaded;
	}
    protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
    {
        // Loading happens on each navigation, so an entry just submitted on the create page
        // appears when the user comes back.
        ViewModelLocator.Instance.FeedBackVM.LoadFeedBack();
        StatisticsContext.LogPageView();
        base.OnNavigatedTo(e);
    }

    protected override void OnRemovedFromJournal(System.Windows.Navigation.JournalEntryRemovedEventArgs e)
    {
        DataContext = null;
         MaskPanel.DataContext = null;
        base.OnRemovedFromJournal(e);
    }
    #region Theme Publist Methed
    void FeedbackPage_Loaded(object sender, RoutedEventArgs e)
    {
        // The app bar is set up on Loaded. InitAppBar builds it only once, but the foreground
        // colour is reapplied on each load.
        InitAppBar();
    }
    ApplicationBarIconButton submitButton;
    public void InitAppBar()
    {
        if (ApplicationBar == null)
        {
            ApplicationBar = new ApplicationBar();
            ApplicationBar.Buttons.Clear();
            ApplicationBar.MenuItems.Clear();
            submitButton = new ApplicationBarIconButton(new Uri("/Assets/Images/appbar.add.rest.png", UriKind.Relative));
            submitButton.Text = "新反馈";
            submitButton.Click += (sender, e) =>
            {
                NavigationService.Navigate(new Uri("/CreateFeedbackPage.xaml", UriKind.Relative));
            };
            ApplicationBar.Buttons.Add(submitButton);
			ApplicationBar.Opacity = 0.8;
			ApplicationBar.BackgroundColor = Color.FromArgb(0xcc, 0x00, 0x00, 0x00);
        }
        // Foreground grey is 0xff minus the luminance per channel; for example, 0x10 gives 0xef.
        ApplicationBar.ForegroundColor = Color.FromArgb(0xff, (byte)(0xff - App.Settings.Basic.Luminance), (byte)(0xff - App.Settings.Basic.Luminance), (byte)(0xff - App.Settings.Basic.Luminance));
    }
    #endregion

    #region Default methed
    ~FeedbackPage()
    {
    }

    private void lbFeedBackItems_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        // Resetting SelectedIndex to -1 below raises this event again, and this guard skips that
        // call.
        if (lbFeedBackItems.SelectedIndex == -1)
            return;
        // The selected item is passed with an 'as' cast, so an item that is not a FeedbackItem
        // arrives as null.
        ViewModelLocator.Instance.FeedBackVM.GotoDetails(lbFeedBackItems.SelectedItem as FeedbackItem);
        lbFeedBackItems.SelectedIndex = -1;
    }
    #endregion
    }
}
