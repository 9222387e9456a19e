/*
 * Builds, in code, a 432-wide list item for a Status that is either a pull-to-refresh hint or a
 * post with header, text, an optional quoted retweet and a picture. BuildUI creates every control
 * once. UpdateData writes a Status into them but does not load pictures; it records, in four
 * fields, whether each picture should show and its URL. LoadImages later reads those fields and
 * sets an image source only for a visible picture not yet loaded, then runs the base
 * implementation. Both pictures are suppressed when text mode is on in App.Settings.Basic.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using CydaLin.Cherry.Phone.Converters;
using CydaLin.Cherry.Service.Models;
using Image = System.Windows.Controls.Image;

namespace CydaLin.Cherry.Phone.Controls
{
	public class StatusWeiboItem : ImageContentControl<Status>
	{
		private Grid Root;

		private StackPanel spRefresh;

		private Image imageRefreshArrow;

		private TextBlock lblRefreshTip;

		private StackPanel spContent;

		private Grid spHeader;

		/// <summary>
		/// One-unit frame around the 42x42 avatar, coloured from the default border brush.
		/// </summary>
		private Border borderAvatar;

		private Image imageAvatar;

		private TextBlock lblUserName;

		private TextBlock lblTime;

		private TextBlock lblContent;

		/// <summary>
		/// Quoted retweet block holding the retweet text and its own picture; collapsed when the
		/// status has no RetweetedStatus.
		/// </summary>
		private StackPanel spRetweeted;

		private TextBlock lblRetweetedContent;

		private Image imageRetweeted;

		private Image image;

		private Line line;

		/// <summary>
		/// Set by UpdateData and checked by LoadImages; true only when the status has an ImageUrl
		/// and text mode is off.
		/// </summary>
		private bool isShowWeiboImage;

		private bool isShowRetweetedImage;

		/// <summary>
		/// URL kept for deferred loading; it is not cleared when the picture is hidden, so
		/// isShowWeiboImage must gate its use.
		/// </summary>
		private string weiboImageUrl;

		private string retweetedImageUrl;

		/// <summary>
		/// Reads Data.IsFirst, so Data must be set before this runs.
		/// </summary>
		protected override void BuildUI()
		{
			Root = new Grid();
			Root.Width = 432.0;
			Root.RowDefinitions.Add(new RowDefinition());
			Root.RowDefinitions.Add(new RowDefinition());
			spRefresh = BuildRefreshPanel();
			spContent = BuildSPContent();
			Grid.SetRow(spRefresh, 0);
			Grid.SetRow(spContent, 1);
			if (Data.IsFirst)
			{
				spRefresh.Visibility = Visibility.Visible;
				spContent.Visibility = Visibility.Collapsed;
			}
			else
			{
				spRefresh.Visibility = Visibility.Collapsed;
				spContent.Visibility = Visibility.Visible;
			}
			Root.Children.Add(spRefresh);
			Root.Children.Add(spContent);
			base.Content = Root;
		}

		public StackPanel BuildRefreshPanel()
		{
			StackPanel stackPanel = new StackPanel();
			stackPanel.Orientation = Orientation.Horizontal;
			stackPanel.HorizontalAlignment = HorizontalAlignment.Center;
			// The -75 top margin lifts the hint 75 units above the top edge of its row.
			stackPanel.Margin = new Thickness(0.0, -75.0, 0.0, 0.0);
			imageRefreshArrow = new Image();
			imageRefreshArrow.Width = 36.0;
			imageRefreshArrow.Height = 36.0;
			imageRefreshArrow.Margin = new Thickness(0.0, 0.0, 12.0, 0.0);
			imageRefreshArrow.Source = new BitmapImage(new Uri("/Assets/Images/Generic/upA.png", UriKind.Relative));
			lblRefreshTip = new TextBlock();
			lblRefreshTip.FontSize = (double)Application.Current.Resources["CherryExtraNormalFontSize"];
			lblRefreshTip.Foreground = (Application.Current.Resources["CherryRefreshPanelForground"] as SolidColorBrush);
			lblRefreshTip.VerticalAlignment = VerticalAlignment.Center;
			lblRefreshTip.Text = "松开可以刷新";
			stackPanel.Children.Add(imageRefreshArrow);
			stackPanel.Children.Add(lblRefreshTip);
			return stackPanel;
		}

		private StackPanel BuildSPContent()
		{
			StackPanel stackPanel = new StackPanel();
			stackPanel.Width = 432.0;
			stackPanel.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
			spHeader = new Grid();
			spHeader.Margin = new Thickness(0.0, 0.0, 0.0, 12.0);
			// Column widths 44 + 260 + 128 add up to the full 432 width.
			spHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(44.0) });
			spHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(260.0) });
			spHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(128.0) });
			borderAvatar = new Border();
			borderAvatar.Width = 42.0;
			borderAvatar.Height = 42.0;
			borderAvatar.BorderThickness = new Thickness(1.0);
			borderAvatar.BorderBrush = (Application.Current.Resources["CherryDefaultBorderBrush"] as SolidColorBrush);
			imageAvatar = new Image();
			borderAvatar.Child = imageAvatar;
			lblUserName = new TextBlock();
			lblUserName.Margin = new Thickness(12.0, 0.0, 0.0, 0.0);
			lblUserName.VerticalAlignment = VerticalAlignment.Center;
			lblUserName.HorizontalAlignment = HorizontalAlignment.Left;
			lblUserName.FontSize = (double)Application.Current.Resources["CherryNormalFontSize"];
			lblUserName.Foreground = (Application.Current.Resources["CherryMiddleBlackBrush"] as SolidColorBrush);
			lblTime = new TextBlock();
			lblTime.Margin = new Thickness(0.0, 0.0, 12.0, 0.0);
			lblTime.VerticalAlignment = VerticalAlignment.Center;
			lblTime.HorizontalAlignment = HorizontalAlignment.Right;
			lblTime.Foreground = (Application.Current.Resources["CherryLightBlackBrush"] as SolidColorBrush);
			lblTime.FontSize = (double)Application.Current.Resources["CherrySmallFontSize"];
			Grid.SetColumn(borderAvatar, 0);
			Grid.SetColumn(lblUserName, 1);
			Grid.SetColumn(lblTime, 2);
			spHeader.Children.Add(borderAvatar);
			spHeader.Children.Add(lblUserName);
			spHeader.Children.Add(lblTime);
			lblContent = new TextBlock();
			lblContent.VerticalAlignment = VerticalAlignment.Top;
			lblContent.TextWrapping = TextWrapping.Wrap;
			lblContent.FontSize = (double)Application.Current.Resources["CherryMiddleFontSize"];
			lblContent.LineHeight = 36.0;
			lblContent.Margin = new Thickness(54.0, 0.0, 6.0, 0.0);
			spRetweeted = new StackPanel();
			// A left margin of 60 indents the retweet 6 units deeper than the post's own text at
			// 54.
			spRetweeted.Margin = new Thickness(60.0, 12.0, 0.0, 0.0);
			lblRetweetedContent = new TextBlock();
			lblRetweetedContent.VerticalAlignment = VerticalAlignment.Top;
			lblRetweetedContent.Foreground = (Application.Current.Resources["CherryDarkGrayBrush"] as SolidColorBrush);
			lblRetweetedContent.FontSize = (double)Application.Current.Resources["CherryMiddleFontSize"];
			lblRetweetedContent.TextWrapping = TextWrapping.Wrap;
			lblRetweetedContent.LineHeight = 36.0;
			imageRetweeted = new Image();
			imageRetweeted.MaxHeight = 120.0;
			imageRetweeted.MaxWidth = 120.0;
			imageRetweeted.Stretch = Stretch.Uniform;
			imageRetweeted.Margin = new Thickness(0.0, 12.0, 0.0, 0.0);
			imageRetweeted.HorizontalAlignment = HorizontalAlignment.Left;
			spRetweeted.Children.Add(lblRetweetedContent);
			spRetweeted.Children.Add(imageRetweeted);
			image = new Image();
			image.MaxHeight = 120.0;
			image.MaxWidth = 120.0;
			image.Margin = new Thickness(54.0, 12.0, 0.0, 0.0);
			image.HorizontalAlignment = HorizontalAlignment.Left;
			image.Stretch = Stretch.Uniform;
			line = new Line();
			line.Stroke = (Application.Current.Resources["CherryExtraLightGrayBrush"] as SolidColorBrush);
			line.StrokeThickness = 2.0;
			line.StrokeDashArray = new DoubleCollection { 2.0, 2.0 };
			line.X1 = 0.0;
			line.X2 = 432.0;
			line.Width = 432.0;
			line.Margin = new Thickness(0.0, 24.0, 0.0, 24.0);
			stackPanel.Children.Add(spHeader);
			stackPanel.Children.Add(lblContent);
			stackPanel.Children.Add(spRetweeted);
			stackPanel.Children.Add(image);
			stackPanel.Children.Add(line);
			return stackPanel;
		}

		/// <summary>
		/// Switches panel visibility again because IsFirst can differ from the value seen when the
		/// UI was built.
		/// </summary>
		protected override void UpdateData(Status t, Status status)
		{
			if (status.IsFirst)
			{
				spRefresh.Visibility = Visibility.Visible;
				spContent.Visibility = Visibility.Collapsed;
				// Returning early leaves the content controls and image fields untouched.
				return;
			}
			spRefresh.Visibility = Visibility.Collapsed;
			spContent.Visibility = Visibility.Visible;
			if (!string.IsNullOrEmpty(status.UserAvatarUrl))
			{
				try
				{
					// UriKind.Absolute inside the try: an empty URL skips this, and a relative or
					// malformed one throws and is ignored, so the previous avatar stays.
					imageAvatar.Source = new BitmapImage(new Uri(status.UserAvatarUrl, UriKind.Absolute));
				}
				catch (Exception)
				{
				}
			}
			// An empty name is shown when the status has no User.
			lblUserName.Text = ((status.User == null) ? "" : status.User.UserName);
			lblTime.Text = status.ShowTime;
			lblContent.Text = status.Content;
			// A fresh OneWay binding to Data.IsRead replaces the earlier one on each call and sets
			// the text colour through StatusIsReadConverter.
			Binding binding = new Binding("IsRead");
			binding.Source = Data;
			binding.Mode = BindingMode.OneWay;
			binding.Converter = new StatusIsReadConverter();
			lblContent.SetBinding(TextBlock.ForegroundProperty, binding);
			if (status.RetweetedStatus == null)
			{
				spRetweeted.Visibility = Visibility.Collapsed;
			}
			else
			{
				spRetweeted.Visibility = Visibility.Visible;
				// With a User, the text is prefixed with the handle: user "abc" and content "hi"
				// give "@abc:hi"; without one, only the content is shown.
				lblRetweetedContent.Text = ((status.RetweetedStatus.User == null) ? status.RetweetedStatus.Content : ("@" + status.RetweetedStatus.User.UserName + ":" + status.RetweetedStatus.Content));
				// No URL or text mode on collapses the retweet picture and clears its flag, so
				// LoadImages leaves it alone.
				if (string.IsNullOrEmpty(status.RetweetedStatus.ImageUrl) || App.Settings.Basic.IsEnableTextMode)
				{
					imageRetweeted.Visibility = Visibility.Collapsed;
					isShowRetweetedImage = false;
				}
				else
				{
					isShowRetweetedImage = true;
					// Clearing UriSource and then Source removes the previous status's picture, so
					// nothing stale shows before LoadImages assigns the new one.
					if (imageRetweeted.Source != null)
					{
						if (imageRetweeted.Source is BitmapImage)
						{
							(imageRetweeted.Source as BitmapImage).UriSource = null;
						}
						imageRetweeted.Source = null;
					}
					imageRetweeted.Visibility = Visibility.Visible;
					retweetedImageUrl = status.RetweetedStatus.ImageUrl;
				}
			}
			// Same rule for the post's own picture: hidden when there is no URL or text mode is
			// on.
			if (string.IsNullOrEmpty(status.ImageUrl) || App.Settings.Basic.IsEnableTextMode)
			{
				isShowWeiboImage = false;
				image.Visibility = Visibility.Collapsed;
				return;
			}
			isShowWeiboImage = true;
			image.Visibility = Visibility.Visible;
			if (image.Source != null)
			{
				if (image.Source is BitmapImage)
				{
					(image.Source as BitmapImage).UriSource = null;
				}
				image.Source = null;
			}
			weiboImageUrl = status.ImageUrl;
		}

		/// <summary>
		/// Loads each picture only when IsVisible and IsImageLoaded allow it and its show flag is
		/// set; the URLs come from the last UpdateData call.
		/// </summary>
		protected override void LoadImages()
		{
			if (IsVisible(imageRetweeted) && !IsImageLoaded(imageRetweeted, retweetedImageUrl) && isShowRetweetedImage)
			{
				imageRetweeted.Source = new BitmapImage(new Uri(retweetedImageUrl, UriKind.RelativeOrAbsolute));
			}
			if (IsVisible(image) && !IsImageLoaded(image, weiboImageUrl) && isShowWeiboImage)
			{
				image.Source = new BitmapImage(new Uri(weiboImageUrl, UriKind.RelativeOrAbsolute));
			}
			// The base LoadImages runs after both pictures are handled.
			base.LoadImages();
		}
	}
}
