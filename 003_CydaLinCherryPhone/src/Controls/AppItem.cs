/*
 * Shows one recommended app as a tappable row: an icon on the left spanning two rows, the name and
 * wrapped description on the right, and a dashed divider along the bottom. The base control calls
 * BuildUI once and UpdateData for each new AppRecommend. A tap opens DownLoadUrl either in the web
 * browser or on the store detail page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Phone.Controls;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Settings;
using CydaLin.Cherry.Framework.Utils;
using System.Windows.Media.Imaging;
using Image = System.Windows.Controls.Image;

namespace CydaLin.Cherry.Phone.Controls
{
    /// <summary>
    /// 应用推荐项
    /// </summary>
    public class AppItem : ObservableBaseControl<AppRecommend>
    {
        #region UI

        private Grid Root;
        private Image imageAvatar;
        private TextBlock lblAppName;
        private TextBlock lblDescription;
        private Line line;
        
        protected override void BuildUI()
        {
            Root = new Grid()
            {
                Width = 432,
                Margin = new Thickness(0, 0, 0, 24),
            };
            // The whole grid is the tap target, so the icon, the text and the divider all launch
            // the link.
            Root.Tap += new EventHandler<GestureEventArgs>(Root_Tap);

            Root.RowDefinitions.Add(new RowDefinition());
            Root.RowDefinitions.Add(new RowDefinition());
            Root.RowDefinitions.Add(new RowDefinition());

            // Column 0 sizes to the 62-pixel icon plus its 12-pixel right margin, 74 in all;
            // column 1 takes the rest of the 432 width.
            Root.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) });
            Root.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            imageAvatar = new Image()
            {
                Width = 62,
                Height = 62,
                Margin = new Thickness(0, 0, 12, 0),
                VerticalAlignment = VerticalAlignment.Top
            };
            Grid.SetRow(imageAvatar, 0);
            Grid.SetRowSpan(imageAvatar, 2);
            Grid.SetColumn(imageAvatar, 0);

            lblAppName = new TextBlock()
            {                
                FontSize = (double)Application.Current.Resources["CherryNormalFontSize"],
                Foreground = Application.Current.Resources["CherryDarkBlackBrush"] as SolidColorBrush
            };
            Grid.SetRow(lblAppName, 0);
            Grid.SetColumn(lblAppName, 1);

            lblDescription = new TextBlock()
            {
                Margin = new Thickness(0, 12, 0, 0),                
                TextWrapping = TextWrapping.Wrap,
                LineHeight = 36,
                FontSize = (double)Application.Current.Resources["CherryMiddleFontSize"],
                Foreground = Application.Current.Resources["CherryDarkGrayBrush"] as SolidColorBrush
            };
            Grid.SetRow(lblDescription, 1);
            Grid.SetColumn(lblDescription, 1);

            // Dash lengths are multiples of StrokeThickness, so {2, 2} at thickness 2 gives
            // 4-pixel dashes with 4-pixel gaps.
            line = new Line()
            {
                Stroke = Application.Current.Resources["CherryExtraLightGrayBrush"] as SolidColorBrush,
                StrokeThickness = 2,                
                StrokeDashArray = new DoubleCollection() { 2, 2 },
                X1 = 0,
                X2 = 432,
                Margin = new Thickness(0, 24, 0, 0)
            };
            Grid.SetRow(line, 2);
            Grid.SetColumnSpan(line, 2);
                        
            Root.Children.Add(imageAvatar);
            Root.Children.Add(lblAppName);
            Root.Children.Add(lblDescription);
            Root.Children.Add(line);

            Content = Root;
        }

        private void Root_Tap(object sender, GestureEventArgs e)
        {
            try
            {
                if (Data.DownLoadUrl.StartsWith("http://"))
                {
                    PhoneTaskHelper.ShowWebBrowserTask(Data.DownLoadUrl);
                }
                else
                {
                    PhoneTaskHelper.ShowMarketplaceDetailTask(Data.DownLoadUrl);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        protected override void UpdateData(AppRecommend o, AppRecommend n )
        {
            // n is the new Data value. Avatar must be an absolute URI, otherwise the Uri
            // constructor throws.
            this.imageAvatar.Source = new BitmapImage(new Uri(n.Avatar, UriKind.Absolute));
            this.lblAppName.Text = n.AppName;
            this.lblDescription.Text = n.Description;
        }

        #endregion        
    }
}
