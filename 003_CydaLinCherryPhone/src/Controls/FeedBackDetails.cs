/*
 * Builds, in code, the panel that shows one feedback item's content and the time it was sent, with
 * a fixed label in front of the time. GetFeedBackDetailsSP picks a layout from
 * App.Settings.Basic.Skin and the two private builders assemble the element trees. Brushes, font
 * sizes and the dialog image path all come from Application.Current.Resources. The font sizes are
 * cast directly to double, so those resources must hold double values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using CydaLin.Cherry.Service.Models;
using System.Windows.Media.Imaging;
using CydaLin.Cherry.Service.Settings;
using Image = System.Windows.Controls.Image;

namespace CydaLin.Cherry.Phone.Controls
{
    public class FeedBackDetails
    {
        public static StackPanel GetFeedBackDetailsSP(FeedbackItem item)
        {
            // Skin 0 gives the white layout; any other value, not only 1, gives the black layout.
            if (App.Settings.Basic.Skin == 0)
            {
                return GetWhiteFeedBackDetailsSP(item);
            }
            else
            {
                return GetBlackFeedBackDetailsSP(item);
            }
        }

        /// <summary>
        /// White layout: a small pointer image stacked above a bordered box, 432 wide, that holds
        /// the content and the time.
        /// </summary>
        private static StackPanel GetWhiteFeedBackDetailsSP(FeedbackItem item)
        {
            StackPanel spRoot = new StackPanel()
            {
                Orientation = Orientation.Vertical,
                HorizontalAlignment = HorizontalAlignment.Left,
            };

            Image imageDot = new Image()
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                Width = 13,
                Height = 11,
                Source = new BitmapImage(new System.Uri(Application.Current.Resources["CherryImageDialog"].ToString(), UriKind.Relative)),
            };

            Border borderContent = new Border()
            {
                BorderBrush = Application.Current.Resources["CherryDefaultBorderBrush"] as SolidColorBrush,
                BorderThickness = new Thickness(1),
                Margin = new Thickness(0, -1, 0, 0),
                Background = Application.Current.Resources["CherryBorderBackgroudBrush"] as SolidColorBrush,
                HorizontalAlignment = HorizontalAlignment.Left,

                Width = 432,
            };

            // With the -1 top margin, the border overlaps the dot's bottom edge by one pixel, and
            // a Z-index of -1 draws it behind the dot so the dot covers that edge.
            Canvas.SetZIndex(borderContent, -1);

            StackPanel spContent = new StackPanel()
            {
                Orientation = Orientation.Vertical,
                Margin = new Thickness(12)
            };

            TextBlock lblContent = new TextBlock()
            {
                FontSize = (double)Application.Current.Resources["CherryExtraSmallFontSize"],
                Foreground = Application.Current.Resources["CherryMiddleBlackBrush"] as SolidColorBrush,
                TextWrapping = TextWrapping.Wrap,

                Text = item.Content,
            };

            TextBlock lblFeedbackTime = new TextBlock()
            {
                FontSize = (double)Application.Current.Resources["CherrySmallFontSize"],

                Foreground = Application.Current.Resources["CherryFeedBackLightBrush"] as SolidColorBrush,
                Margin = new Thickness(0, 10, 0, 0),


                Text = "反馈时间：" + item.ShowTime
            };

            spContent.Children.Add(lblContent);
            spContent.Children.Add(lblFeedbackTime);

            borderContent.Child = spContent;

            spRoot.Children.Add(imageDot);
            spRoot.Children.Add(borderContent);

            return spRoot;
        }

        private static StackPanel GetBlackFeedBackDetailsSP(FeedbackItem item)
        {
            // Black layout: a thin coloured bar beside the text column; 2 bar width plus 2 and 14
            // margin plus 400 text width gives 418, which fits inside the 432 width.
            StackPanel spRoot = new StackPanel()
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Left,
                Width=432,
            };

            // With no Height set, the bar stretches to the height of the horizontal row, so it is
            // as tall as the text column next to it.
            Rectangle dot = new Rectangle
            {
                Width = 2,
                Margin = new Thickness(2, 0, 14, 0),
                Fill = Application.Current.Resources["CherryLightBlueBrush"] as SolidColorBrush
            };
            
          
            StackPanel spContent = new StackPanel()
            {
                Orientation = Orientation.Vertical                
            };

            // A horizontal StackPanel gives its children unlimited width, so this fixed 400 width
            // is what makes the text wrap.
            TextBlock lblContent = new TextBlock()
            {
                FontSize = (double)Application.Current.Resources["CherryExtraSmallFontSize"],
                Foreground = Application.Current.Resources["CherryMiddleBlackBrush"] as SolidColorBrush,
                TextWrapping = TextWrapping.Wrap,

                Margin = new Thickness(0,0,0,12),
                Width = 400,

                Text = item.Content,
            };

            TextBlock lblFeedbackTime = new TextBlock()
            {
                FontSize = (double)Application.Current.Resources["CherrySmallFontSize"],

                Foreground = Application.Current.Resources["CherryFeedBackLightBrush"] as SolidColorBrush,

                Text = "反馈时间：" + item.ShowTime
            };


            spContent.Children.Add(lblContent);
            spContent.Children.Add(lblFeedbackTime);


            spRoot.Children.Add(dot);
            spRoot.Children.Add(spContent);

            return spRoot;
        }

    }
}
