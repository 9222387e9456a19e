/*
 * Builds one row of the share settings list, showing a third-party service's icon, its title, and
 * an on/off image for whether posts are shared to it. Rows alternate between a light and a deep
 * background according to their position in the share view model's AllItems. With the white skin,
 * a thin divider line also runs across the top. Tapping the row flips the item's IsShare flag,
 * saves the app settings, and swaps the state image. UpdateData fills the icon, the title and the
 * state image from the bound item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Service.Settings;
using System;

namespace CydaLin.Cherry.Phone.Controls
{
    public class MoreShareItem : ObservableBaseControl<ThirdPartyBindItem>
    {

        private Grid Root;

        private Image imageTip;
        private Image imageBindItem;
        private TextBlock lblBindTitle;
        private Image imageBindState;


        protected override void BuildUI()
        {
            Root = new Grid()
            {
                Width = 480
            };

            // Row 0 sizes to content and holds only the white-skin divider, so with other skins it
            // collapses; row 1 is the fixed 90-pixel content row.
            Root.RowDefinitions.Add(new RowDefinition(){Height=new GridLength(0, GridUnitType.Auto)});
            Root.RowDefinitions.Add(new RowDefinition(){Height=new GridLength(90, GridUnitType.Pixel)});

            // The columns are icon (auto), title (fixed 285 pixels) and state image (auto), which
            // keeps the state image aligned across rows.
            Root.ColumnDefinitions.Add(new ColumnDefinition(){Width=new GridLength(0, GridUnitType.Auto)});
            Root.ColumnDefinitions.Add(new ColumnDefinition(){Width=new GridLength(285, GridUnitType.Pixel)});
            Root.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) });

            Root.Tap += Root_Tap;

            // The stripe is chosen once, when the UI is built, from Data's index. An item not
            // found gives -1, and -1 % 2 is -1, so it gets the deep brush.
            var index = ViewModelLocator.Instance.ShareVM.AllItems.IndexOf(Data);

            if (index % 2 == 0)
            {
                Root.Background = Application.Current.Resources["CherryShareLightBrush"] as SolidColorBrush;
            }
            else
            {
                Root.Background = Application.Current.Resources["CherryShareDeepBrush"] as SolidColorBrush;
            }



            CherryTiltEffect.SetIsTiltEnabled(Root, true);

            if (App.Settings.Basic.Skin == Framework.Enums.SkinType.White)
            {
                imageTip = new Image()
                {
                    Width = 432,
                    Height = 1,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Assets/Images/Generic/Share/share_span_line.png", UriKind.Relative))
                };

                Grid.SetRow(imageTip, 0);
                // Spans all three columns so the 432-wide line can centre across the row.
                Grid.SetColumnSpan(imageTip, 3);

                Root.Children.Add(imageTip);
            }
           





            imageBindItem = new Image()
            {
                Margin=new Thickness(24, 0, 0, 0),
                Width = 48,
                Height = 48
            };

            Grid.SetRow(imageBindItem, 1);
            Grid.SetColumn(imageBindItem, 0);

            lblBindTitle = new TextBlock()
            {
                FontSize = 26,
                Margin = new Thickness(24, 0, 0, 0),
                Foreground = Application.Current.Resources["CherryMiddleBlackBrush"] as SolidColorBrush,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                FontFamily = (FontFamily)Application.Current.Resources["CherryFontFamilyDefault"],
                FontWeight=(FontWeight)Application.Current.Resources["CherryFontWeightDefault"]
            };

            Grid.SetRow(lblBindTitle, 1);
            Grid.SetColumn(lblBindTitle, 1);

            imageBindState = new Image()
            {
                Width = 94,
                Height = 40
            };


            Grid.SetRow(imageBindState, 1);
            Grid.SetColumn(imageBindState, 2);

            Root.Children.Add(imageBindItem);
            Root.Children.Add(lblBindTitle);
            Root.Children.Add(imageBindState);

            this.Content = Root;
        }

        /// <summary>
        /// The flag is saved through App.Settings.Persist at once, so each tap is stored on the
        /// spot and not left for a later save.
        /// </summary>
        void Root_Tap(object sender, GestureEventArgs e)
        {
            Data.IsShare = !Data.IsShare;
            App.Settings.Persist();
            UpdateShareState();
        }

        protected override void UpdateData(ThirdPartyBindItem o, ThirdPartyBindItem n)
        {
            // With an empty ImageUrl the icon source is left as it was, not cleared.
            if (string.IsNullOrEmpty(Data.ImageUrl) == false)
            {
                imageBindItem.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(Data.ImageUrl, UriKind.Relative));
            }
            
            lblBindTitle.Text = Data.BindTitle;

            UpdateShareState();
        }

        /// <summary>
        /// The resources CherryImageShareOn and CherryImageShareOff hold relative image paths as
        /// strings, and each call builds a new BitmapImage from one of them.
        /// </summary>
        private void UpdateShareState()
        {
            if (Data.IsShare == true)
            {
                imageBindState.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(Application.Current.Resources["CherryImageShareOn"] as String, UriKind.Relative));
            }
            else
            {
                imageBindState.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(Application.Current.Resources["CherryImageShareOff"] as String, UriKind.Relative));
            }
        }
    }
}
