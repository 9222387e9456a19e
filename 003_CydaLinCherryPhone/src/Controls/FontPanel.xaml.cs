/*
 * Lets the user choose font family, font size and luminance, writing each choice straight into
 * App.Settings. On Loaded the radio buttons are set from the saved settings while isLoad
 * suppresses their Checked handlers. After that, each check updates the setting and raises
 * FontChanged. On Unloaded the settings are persisted, and for Skin 0 the root frame background is
 * tinted from the luminance.
 */
using Microsoft.Phone.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CydaLin.Cherry.Phone.Core;

namespace CydaLin.Cherry.Phone.Controls
{
    public partial class FontPanel : UserControl
    {
        public FontPanel()
        {
            InitializeComponent();
            // The slider holds the negative of Luminance and sliderLuminance_ValueChanged negates
            // it back, e.g. Luminance 40 shows as -40.
            sliderLuminance.Value = -App.Settings.Basic.Luminance;

            this.Unloaded += new RoutedEventHandler(FontPanel_Unloaded);
            this.Loaded += new RoutedEventHandler(FontPanel_Loaded);
        }

        /// <summary>
        /// True until Loaded finishes, so the IsChecked assignments there neither write settings
        /// nor raise FontChanged.
        /// </summary>
        private bool isLoad = true;

        public event EventHandler FontChanged;
        private void OnFontChanged(object sender, EventArgs e)
        {
            if (FontChanged != null)
                FontChanged(sender, e);
        }

        void FontPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // Unrecognized family types fall back to DengXian.
            switch (App.Settings.GetFontFamilyType())
            {
                case FontFamilyType.DengXian:
                    radioBtnDenXian.IsChecked = true;
                    break;
                case FontFamilyType.YaHei:
                    radioBtnYaHei.IsChecked = true;
                    break;
                default:
                    radioBtnDenXian.IsChecked = true;
                    break;
            }

            // Unrecognized size types fall back to Public.
            switch (App.Settings.GetFontSizeType())
            {
                case FontSizeType.Small:
                    radioBtnSmall.IsChecked = true;
                    break;
                case FontSizeType.Public:
                    radioBtnPublic.IsChecked = true;
                    break;
                case FontSizeType.Large:
                    radioBtnLarge.IsChecked = true;
                    break;
                default:
                    radioBtnPublic.IsChecked = true;
                    break;
            }

            isLoad = false;
        }

        void FontPanel_Unloaded(object sender, RoutedEventArgs e)
        {
            App.Settings.Persist();

            // Each channel is 255 minus Luminance, e.g. Luminance 40 gives RGB(215, 215, 215), so
            // a higher luminance value gives a darker background.
            if (App.Settings.Basic.Skin == 0)
            {
                (Application.Current as App).RootFrame.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255 - App.Settings.Basic.Luminance), (byte)(255 - App.Settings.Basic.Luminance), (byte)(255 - App.Settings.Basic.Luminance)));
            }
        }

        private void sliderLuminance_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Luminance changes are kept only in memory here and written out by Persist on
            // Unloaded.
            App.Settings.Basic.Luminance = -(int)sliderLuminance.Value;
        }

        private void radioFontSize_Checked(object sender, RoutedEventArgs e)
        {
            if (isLoad)
                return;
            RadioButton rdb = sender as RadioButton;

            FontSizeType fontSize;
            // Maps the sender's control name to a size; any other name falls back to Public.
            switch (rdb.Name)
            {
                case "radioBtnSmall":
                    fontSize = FontSizeType.Small;
                    break;
                case "radioBtnPublic":
                    fontSize = FontSizeType.Public;
                    break;
                case "radioBtnLarge":
                    fontSize = FontSizeType.Large;
                    break;
                default:
                    fontSize = FontSizeType.Public;
                    break;

            }

            App.Settings.SetFontSize(fontSize);
            OnFontChanged(this, new EventArgs());
        }

        private void radioFontFamily_Checked(object sender, RoutedEventArgs e)
        {
            if (isLoad)
                return;
            RadioButton rdb = sender as RadioButton;

            FontFamilyType fontFamily;
            // Maps the sender's control name to a family; any other name falls back to DengXian.
            switch (rdb.Name)
            {
                case "radioBtnYaHei":
                    fontFamily = FontFamilyType.YaHei;
                    break;
                case "radioBtnDenXian":
                    fontFamily = FontFamilyType.DengXian;
                    break;
                default:
                    fontFamily = FontFamilyType.DengXian;
                    break;

            }

            App.Settings.SetFontFamily(fontFamily);
            OnFontChanged(this, new EventArgs());

        }
    }
}
