/*
 * Shows one FeedbackItem, passed in through the Data dependency property, with a visual tree that
 * is built in code. The first non-null Data builds the tree with BuildUI and fills it; later
 * values only refill the same controls through UpdateData. An item with IsFirst shows only the
 * refresh hint panel. Any other item shows an avatar, a time line, the content and a reply line.
 * Setting Data to null leaves the last content on screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CydaLin.Cherry.Service.Models;
using System.Windows.Media.Imaging;
using Image = System.Windows.Controls.Image;

namespace CydaLin.Cherry.Phone.Controls
{
    public partial class FeedBackListBoxItem : ContentControl
    {
        /// <summary>
        /// The default of null means that the first non-null item arrives with OldValue null, and
        /// that is the case that builds the tree.
        /// </summary>
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(FeedbackItem), typeof(FeedBackListBoxItem), new PropertyMetadata(null, OnDataChanged));

        public FeedbackItem Data
        {
            get
            {
                return (FeedbackItem)GetValue(DataProperty);
            }
            set
            {
                SetValue(DataProperty, value);
            }
        }

        private static void OnDataChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            FeedBackListBoxItem item = sender as FeedBackListBoxItem;

            if (e.NewValue != null)
            {
                FeedbackItem feedbackitem = e.NewValue as FeedbackItem;

                // A non-null OldValue means BuildUI has already run and the fields are set, so
                // only the data is refreshed; after a null in between, OldValue is null again, so
                // a fresh tree replaces Content.
                if (e.OldValue != null)
                {
                    item.UpdateData(feedbackitem);
                }
                else
                {
                    item.Content = item.BuildUI(feedbackitem);
                    item.UpdateData(feedbackitem);
                }
            }
        }

        /// <summary>
        /// These fields are set by BuildUI and the two builders it calls, and read by UpdateData;
        /// they stay null until Data first receives an item.
        /// </summary>
        private Grid Root;
        
        private StackPanel spRefresh;
        private Image imageRefreshArrow;
        private TextBlock lblRefreshTip;

        private StackPanel spRootContent;
        private Border borderImage;
        private Image imageAvatar;
        private StackPanel spContent;
        private TextBlock lblTime;
        private TextBlock lblFeedbackContent;
        private TextBlock lblTips_0;
        private StackPanel spTip;
        private TextBlock lblTips;
        private Image imageTip;



        /// <summary>
        /// A two-row grid 432 wide, with the refresh panel in row 0 and the content in row 1;
        /// exactly one of them is visible, chosen by IsFirst, and UpdateData makes the same choice
        /// again.
        /// </summary>
        private Grid BuildUI(FeedbackItem item)
        {
            Root = new Grid()
            {
                Width = 432,
            };

            Root.RowDefinitions.Add(new RowDefinition());
            Root.RowDefinitions.Add(new RowDefinition());

            spRefresh = BuildRefreshPanel();
            spRootContent = BuildContent();

            if (item.IsFirst)
            {
                spRefresh.Visibility = Visibility.Visible;
                spRootContent.Visibility = Visibility.Collapsed;
            }
            else
            {
                spRefresh.Visibility = Visibility.Collapsed;
                spRootContent.Visibility = Visibility.Visible;
            }

            Grid.SetRow(spRefresh, 0);
            Grid.SetRow(spRootContent, 1);

            Root.Children.Add(spRefresh);
            Root.Children.Add(spRootContent);

            return Root;
        }

        /// <summary>
        /// Besides returning the panel, this sets the imageRefreshArrow and lblRefreshTip fields,
        /// so any call other than the one in BuildUI points those fields at controls that are not
        /// on screen.
        /// </summary>
        public StackPanel BuildRefreshPanel()
        {
            StackPanel spRefresh = new StackPanel()
            {
                Orientation = Orientation.Horizontal,

                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, -75, 0, 0),
            };

            this.imageRefreshArrow = new Image()
            {
                Width = 36,
                Height = 36,
                Source = new BitmapImage(new Uri("/Assets/Images/Generic/upA.png", UriKind.Relative)),
                Margin = new Thickness(0, 0, 12, 0)
            };

            lblRefreshTip = new TextBlock()
            {
                FontSize = (double)Application.Current.Resources["CherryExtraNormalFontSize"],
                Foreground = Application.Current.Resources["CherryRefreshPanelForground"] as SolidColorBrush,
                VerticalAlignment = VerticalAlignment.Center,

                Text = "松开可以刷新"
            };

            spRefresh.Children.Add(this.imageRefreshArrow);
            spRefresh.Children.Add(this.lblRefreshTip);
            return spRefresh;
        }

        /// <summary>
        /// Avatar on the left; time, content and the reply tip stacked on the right.
        /// </summary>
        private StackPanel BuildContent()
        {
            // The 24-pixel bottom margin separates one feedback entry from the next.
            StackPanel sp = new StackPanel()
            {
                Orientation = Orientation.Horizontal,
                Margin = new Thickness(0, 0, 0, 24)
            };

            borderImage = new Border()
            {
                Width = 64,
                Height = 64,
                VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(0, 0, 12, 0)
            };
            imageAvatar = new System.Windows.Controls.Image()
            {
                Width = 64,
                Height = 64,
                Stretch = Stretch.UniformToFill
            };
            borderImage.Child = imageAvatar;

            // 356 is the 432 row width minus the 64-wide avatar and its 12-pixel right margin.
            spContent = new StackPanel()
            {
                Width = 356
            };
            lblTime = new TextBlock()
            {
                FontSize = (double)Application.Current.Resources["CherrySmallFontSize"],
                Foreground = Application.Current.Resources["CherryDarkGrayBrush"] as SolidColorBrush
            };
            lblFeedbackContent = new TextBlock()
            {
                FontSize = (double)Application.Current.Resources["CherryNormalFontSize"],
                Foreground = Application.Current.Resources["CherryStatusContentBrush"] as SolidColorBrush,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 6, 0, 6)
            };
            lblTips_0 = new TextBlock()
            {
                FontSize = (double)Application.Current.Resources["CherrySmallFontSize"],
                Foreground = Application.Current.Resources["CherryFeedBackLightBrush"] as SolidColorBrush
            };
            spTip = new StackPanel()
            {
                Orientation = Orientation.Horizontal
            };
            imageTip = new System.Windows.Controls.Image()
            {
                Width = 24,
                Height = 24,
                Margin = new Thickness(0, 0, 6, 0)
            };
            lblTips = new TextBlock()
            {
                FontSize = (double)Application.Current.Resources["CherrySmallFontSize"],
                Foreground = Application.Current.Resources["CherryFeedBackLightBrush"] as SolidColorBrush,
                VerticalAlignment = VerticalAlignment.Center
            };
            spTip.Children.Add(imageTip);
            spTip.Children.Add(lblTips);

            spContent.Children.Add(lblTime);
            spContent.Children.Add(lblFeedbackContent);
            spContent.Children.Add(lblTips_0);
            spContent.Children.Add(spTip);

            sp.Children.Add(borderImage);
            sp.Children.Add(spContent);
            return sp;
        }

      

        /// <summary>
        /// This must run after BuildUI. It relies on the fields that BuildUI assigned.
        /// </summary>
        private void UpdateData(FeedbackItem feedbackItem)
        {
            if (feedbackItem.IsFirst)
            {
                spRefresh.Visibility = Visibility.Visible;
                spRootContent.Visibility = Visibility.Collapsed;
            }
            else
            {
                spRefresh.Visibility = Visibility.Collapsed;
                spRootContent.Visibility = Visibility.Visible;

                imageRefreshArrow.Source = null;

                // When User is null the avatar keeps the source it already had; a null Avatar
                // string would throw in the Uri constructor.
                if (feedbackItem.User != null)
                {
                    imageAvatar.Source = new BitmapImage(new Uri(feedbackItem.User.Avatar, UriKind.RelativeOrAbsolute));
                }

                // The time line shows a fixed label followed by ShowTime.
                lblTime.Text = "更新时间：" + feedbackItem.ShowTime;

                string  content = string.Empty;
                // Null content is shown as an empty string, not as a null Text.
                if (feedbackItem.Content != null)
                {
                    content = feedbackItem.Content;
                }
                lblFeedbackContent.Text = content;

                // With no replies, whether Reply is null or empty, only the plain waiting line
                // shows; otherwise only the icon-and-name row shows.
                if (feedbackItem.Reply == null || feedbackItem.Reply.Count == 0)
                {
                    lblTips_0.Visibility = Visibility.Visible;
                    spTip.Visibility = Visibility.Collapsed;

                    lblTips_0.Text = "等待回复...";
                }
                else
                {
                    lblTips_0.Visibility = Visibility.Collapsed;
                    spTip.Visibility = Visibility.Visible;

                    // The name comes from the first reply's user and falls back to a fixed default
                    // name when that user or name is missing; the reply count follows in brackets,
                    // so three replies show as "name(3)".
                    string userName = feedbackItem.Reply[0].User == null || string.IsNullOrEmpty(feedbackItem.Reply[0].User.UserName) ? "果果" : feedbackItem.Reply[0].User.UserName;
                    lblTips.Text = userName + "(" + feedbackItem.Reply.Count.ToString() + ")";
                    imageTip.Source = new BitmapImage(new Uri(Application.Current.Resources["CherryImageSectionSelect"].ToString(), UriKind.Relative));
                }
            }
        }
    }
}
