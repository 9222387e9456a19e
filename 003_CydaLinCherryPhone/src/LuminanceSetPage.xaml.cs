/*
 * Lets the user adjust App.Settings.Basic.Luminance with a slider that holds the negated value, so
 * the slider and the setting run in opposite directions; going Back repaints the root frame
 * background from that value when the white skin is active.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using HtmlAgilityPack;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Service.Caching;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.OpenAPI;

namespace CydaLin.Cherry.Phone
{
    public partial class LuminanceSetPage : PhoneApplicationPage
    {
        public LuminanceSetPage()
        {
            InitializeComponent();
            // MaskPanel binds to the shared settings object, so brightness changes reach it
            // through binding.
            this.MaskPanel.DataContext = App.Settings;
        }
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Luminance 40 puts the slider at -40, and the ValueChanged handler then writes 40
            // back, so the value survives the round trip.
            sliderLuminance.Value = -App.Settings.Basic.Luminance;
            StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);
        }

        private void sliderLuminance_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The int cast truncates toward zero: a slider value of -12.7 becomes -12, and the
            // stored setting becomes 12.
            App.Settings.Basic.Luminance = -(int)sliderLuminance.Value;
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // Each color channel is 255 minus Luminance, so Luminance 40 gives the grey (215, 215,
            // 215).
            if (App.Settings.Basic.Skin == (int)Framework.Enums.SkinType.White)
            {
                (Application.Current as App).RootFrame.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255 - App.Settings.Basic.Luminance), (byte)(255 - App.Settings.Basic.Luminance), (byte)(255 - App.Settings.Basic.Luminance)));
            }
            base.OnBackKeyPress(e);
        }
    }
}
