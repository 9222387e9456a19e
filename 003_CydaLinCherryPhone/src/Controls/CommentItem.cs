/*
 * Shows either a pull-to-refresh hint or one comment, chosen by the Comment's IsRefresh flag, so
 * one item type serves as both the list's refresh marker and its entries. BuildUI creates both
 * panels once and hides one of them. UpdateData switches their visibility on every Data change.
 * For a normal comment it fills the avatar, name, time and text from the comment and its Beings
 * author.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CydaLin.Cherry.Phone.Controls;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Phone.Helper;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Shell;
using System.Windows.Controls.Primitives;
using Image = System.Windows.Controls.Image;

namespace CydaLin.Cherry.Phone.Controls
{
    /// <summary>
    /// 评论项
    /// </summary>
    public partial class CommentItem : ObservableBaseControl<Comment>
    {
        #region UI

        private Grid Root;

        private StackPanel spRefresh;
        private Image imageRefreshArrow;
        private TextBlock lblRefreshTip;
        
        private Grid gridComment;
        private Border borderAvatar;
        private Image imageAvatar;
        private TextBlock lblName;
        private TextBlock lblTime;       
        private TextBlock lblContent;

        protected override void BuildUI()
        {
            Root = new Grid() 
            {
                Width = 432
            };

            // Both panels are always built and stacked in the same grid cell; only their
            // visibility decides which one shows.
            spRefresh = BuildRefreshPanel();
            gridComment = BuildContent();

            Root.Children.Add(spRefresh);
            Root.Children.Add(gridComment);

            // Picks the first visible panel from the first Data; the base class calls UpdateData
            // right after and sets both panels again.
            if (Data.IsRefresh)
            {
                gridComment.Visibility = Visibility.Collapsed;                
            }
            else
            {
                spRefresh.Visibility = Visibility.Collapsed;
            }
            Content = Root;
        }
        
        protected override void UpdateData(Comment o, Comment n )
        {
            if (Data.IsRefresh)
            {
                this.spRefresh.Visibility = Visibility.Visible;
                this.gridComment.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.spRefresh.Visibility = Visibility.Collapsed;
                this.gridComment.Visibility = Visibility.Visible;
             
                // A missing author clears the avatar and name so an earlier comment's values do
                // not stay.
                if (Data.Beings !=  null)
                {
                    if (string.IsNullOrEmpty(Data.Beings.Avatar))
                    {                        
                        imageAvatar.Source = null;
                    }
                    else
                    {
                        // Avatar must parse as an absolute URI; a malformed value is caught and
                        // leaves the previous image in place.
                        try
                        {
                            imageAvatar.Source = new BitmapImage(new Uri(Data.Beings.Avatar));
                        }
                        catch (Exception)
                        {
                        }
                    }

                    lblName.Text = Data.Beings.ScreenName;
                }
                else
                {
                    imageAvatar.Source = null;

                    lblName.Text = "";
                }
                                                                                
                lblTime.Text = Data.ShowTime;
                lblContent.Text = Data.Content;                
            }
        }

        #endregion

        #region Utils Methods

        public StackPanel BuildRefreshPanel()
        {
            // The -45 top margin lifts the hint above the item's top edge.
            StackPanel sp = new StackPanel()
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0,-45,0,10)
            };

            imageRefreshArrow = new Image()
            {
                Width = 36,
                Height = 36,
                Margin = new Thickness(0, 0, 12, 0),
                Source = new BitmapImage(new Uri("/Assets/Images/Generic/upA.png", UriKind.Relative))
            };

            // The fixed hint text means "release to refresh".
            lblRefreshTip = new TextBlock()
            {                
                FontSize = (double)Application.Current.Resources["CherryExtraNormalFontSize"],
                Foreground = Application.Current.Resources["CherryRefreshPanelForground"] as SolidColorBrush,
                VerticalAlignment = VerticalAlignment.Center,
                Text = "松开可以刷新"
            };

            sp.Children.Add(imageRefreshArrow);
            sp.Children.Add(lblRefreshTip);

            return sp;
        }

        /// <summary>
        /// Avatar on the left; name and time on the first line, the wrapping comment below.
        /// </summary>
        public Grid BuildContent()
        {
            // The 24-pixel bottom margin spaces consecutive comments apart.
            Grid grid = new Grid()
            {
                Margin = new Thickness(0, 0, 0, 24)
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            // The avatar is aligned to the top so it stays level with the name line when the
            // comment text wraps onto several lines.
            borderAvatar = new Border()
            {
                Width = 48,
                Height = 48,
                VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(0, 0, 12, 0)
            };
            imageAvatar = new System.Windows.Controls.Image()
            {
                Width = 48,
                Height = 48
            };
            borderAvatar.Child = imageAvatar;

            StackPanel spText = new StackPanel();
            // Name and time share one cell, aligned left and right, so they sit on the same line.
            Grid gridHeader = new Grid();
            lblName = new TextBlock()
            {
                FontSize = (double)Application.Current.Resources["CherrySmallFontSize"],
                Foreground = Application.Current.Resources["CherryLightBlueBrush"] as SolidColorBrush,
                HorizontalAlignment = HorizontalAlignment.Left
            };
            lblTime = new TextBlock()
            {
                FontSize = (double)Application.Current.Resources["CherrySmallFontSize"],
                Foreground = Application.Current.Resources["CherryDarkGrayBrush"] as SolidColorBrush,
                HorizontalAlignment = HorizontalAlignment.Right
            };
            gridHeader.Children.Add(lblName);
            gridHeader.Children.Add(lblTime);
            lblContent = new TextBlock()
            {
                FontSize = (double)Application.Current.Resources["CherryNormalFontSize"],
                Foreground = Application.Current.Resources["CherryStatusContentBrush"] as SolidColorBrush,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 6, 0, 0)
            };
            spText.Children.Add(gridHeader);
            spText.Children.Add(lblContent);

            Grid.SetColumn(spText, 1);
            grid.Children.Add(borderAvatar);
            grid.Children.Add(spText);
            return grid;
        }

        #endregion
    }
}
