/*
 * Builds, in code, a 432-wide list item for a Status with two stacked rows: a pull-to-refresh hint
 * panel and the status body. BuildUI creates both panels through BuildRefreshPanel and
 * BuildSPContent, keeps their child controls in fields, and shows one panel or the other depending
 * on Data.IsFirst. UpdateData later writes a Status into those same fields, so BuildUI must have
 * run before it. UpdateData switches the same two panels and fills avatar, name, time, link title,
 * content and picture, binding the content colour to IsRead through StatusIsReadConverter.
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
	public partial class StatusRenRenItem : ImageContentControl<Status>
	{
		private Grid Root;

		private StackPanel spRefresh;

		private Image imageRefreshArrow;

		private TextBlock lblRefreshTip;

		private StackPanel spContent;

		private Grid spHeader;

		private StackPanel spAvatar;

		private Image imageAvatar;

		private TextBlock lblUserName;

		private TextBlock lblTime;

		private TextBlock lblContent;

		private TextBlock lblTitle;

		/// <summary>
		/// Status picture, shown only when the status has an ImageUrl and loaded as soon as
		/// UpdateData runs.
		/// </summary>
		private Image image;

		private Line line;

		/// <summary>
		/// Reads Data.IsFirst, so Data must already be set when this runs.
		/// </summary>
		protected override void BuildUI()
		{
			Root = new Grid();
			Root.Width = 432.0;
			Root.RowDefinitions.Add(new RowDefinition());
			Root.RowDefinitions.Add(new RowDefinition());
			// The as-cast succeeds because BuildRefreshPanel always builds and returns a
			// StackPanel.
			spRefresh = BuildRefreshPanel() as StackPanel;
			spContent = BuildSPContent();
			Grid.SetRow(spRefresh, 0);
			Grid.SetRow(spContent, 1);
			// Both panels are always built, so UpdateData only has to flip their Visibility when
			// the item later shows a different status.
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

		public UIElement BuildRefreshPanel()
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
			// The (double) cast throws if the resource key is missing or holds another type, while
			// the brush lookups use as and just yield null.
			lblRefreshTip.FontSize = (double)Application.Current.Resources["CherryExtraNormalFontSize"];
			lblRefreshTip.Foreground = (Application.Current.Resources["CherryRefreshPanelForground"] as SolidColorBrush);
			lblRefreshTip.VerticalAlignment = VerticalAlignment.Center;
			lblRefreshTip.Text = "松开可以刷新";
			stackPanel.Children.Add(imageRefreshArrow);
			stackPanel.Children.Add(lblRefreshTip);
			return stackPanel;
		}

		/// <summary>
		/// Same layout as the Weibo item: avatar, name and time in the header, then title, content,
		/// picture and a dotted separator.
		/// </summary>
		private StackPanel BuildSPContent()
		{
			StackPanel stackPanel = new StackPanel();
			stackPanel.Width = 432.0;
			spHeader = new Grid();
			spHeader.Margin = new Thickness(0.0, 0.0, 0.0, 12.0);
			// Column widths 44 + 260 + 128 add up to 432, the full item width, with the time
			// right-aligned in the last column.
			spHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(44.0) });
			spHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(260.0) });
			spHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(128.0) });
			spAvatar = new StackPanel();
			spAvatar.Width = 42.0;
			spAvatar.Height = 42.0;
			imageAvatar = new System.Windows.Controls.Image();
			spAvatar.Children.Add(imageAvatar);
			lblUserName = new TextBlock();
			lblUserName.Margin = new Thickness(12.0, 0.0, 0.0, 0.0);
			lblUserName.VerticalAlignment = VerticalAlignment.Center;
			lblUserName.FontSize = (double)Application.Current.Resources["CherryNormalFontSize"];
			lblUserName.Foreground = (Application.Current.Resources["CherryMiddleBlackBrush"] as SolidColorBrush);
			lblTime = new TextBlock();
			lblTime.Margin = new Thickness(0.0, 0.0, 12.0, 0.0);
			lblTime.VerticalAlignment = VerticalAlignment.Center;
			lblTime.HorizontalAlignment = HorizontalAlignment.Right;
			lblTime.Foreground = (Application.Current.Resources["CherryLightBlackBrush"] as SolidColorBrush);
			lblTime.FontSize = (double)Application.Current.Resources["CherrySmallFontSize"];
			Grid.SetColumn(spAvatar, 0);
			Grid.SetColumn(lblUserName, 1);
			Grid.SetColumn(lblTime, 2);
			spHeader.Children.Add(spAvatar);
			spHeader.Children.Add(lblUserName);
			spHeader.Children.Add(lblTime);
			lblTitle = new TextBlock();
			lblTitle.TextWrapping = TextWrapping.Wrap;
			lblTitle.FontSize = (double)Application.Current.Resources["CherryMiddleFontSize"];
			lblTitle.Foreground = (Application.Current.Resources["CherryArticleTitleBrush"] as SolidColorBrush);
			// The 54-unit left indent places title, content and picture to the right of the
			// 44-wide avatar column.
			lblTitle.Margin = new Thickness(54.0, 0.0, 6.0, 6.0);
			lblContent = new TextBlock();
			lblContent.TextWrapping = TextWrapping.Wrap;
			lblContent.FontSize = (double)Application.Current.Resources["CherryMiddleFontSize"];
			lblContent.LineHeight = 36.0;
			lblContent.Margin = new Thickness(54.0, 0.0, 6.0, 0.0);
			image = new System.Windows.Controls.Image();
			image.MaxHeight = 120.0;
			image.MaxWidth = 120.0;
			image.Margin = new Thickness(54.0, 12.0, 0.0, 0.0);
			image.HorizontalAlignment = HorizontalAlignment.Left;
			image.Stretch = Stretch.Uniform;
			line = new Line();
			line.Stroke = (Application.Current.Resources["CherryExtraLightGrayBrush"] as SolidColorBrush);
			line.StrokeThickness = 2.0;
			// Dash pattern of 2 on and 2 off gives the dotted separator line.
			line.StrokeDashArray = new DoubleCollection { 2.0, 2.0 };
			line.X1 = 0.0;
			line.X2 = 432.0;
			line.Width = 432.0;
			line.Margin = new Thickness(0.0, 24.0, 0.0, 24.0);
			stackPanel.Children.Add(spHeader);
			stackPanel.Children.Add(lblTitle);
			stackPanel.Children.Add(lblContent);
			stackPanel.Children.Add(image);
			stackPanel.Children.Add(line);
			return stackPanel;
		}

		/// <summary>
		/// Works only on controls built by BuildUI and switches panel visibility again, because the
		/// IsFirst flag can differ from the one seen at build time.
		/// </summary>
		protected override void UpdateData(Status t, Status status)
		{
			if (status.IsFirst)
			{
				spRefresh.Visibility = Visibility.Visible;
				spContent.Visibility = Visibility.Collapsed;
				// Returning here leaves the content controls holding whatever they showed before.
				return;
			}
			spRefresh.Visibility = Visibility.Collapsed;
			spContent.Visibility = Visibility.Visible;
			// An empty URL skips the assignment, and a malformed one throws inside the try and is
			// ignored, so in both cases the previous avatar stays.
			if (!string.IsNullOrEmpty(status.UserAvatarUrl))
			{
				try
				{
					imageAvatar.Source = new BitmapImage(new Uri(status.UserAvatarUrl, UriKind.RelativeOrAbsolute));
				}
				catch (Exception)
				{
				}
			}
			// The name is only overwritten when present, so a missing user keeps the earlier text.
			if (status.User != null && !string.IsNullOrEmpty(status.User.UserName))
			{
				lblUserName.Text = status.User.UserName;
			}
			lblTime.Text = status.ShowTime;
			lblContent.Text = status.Content;
			// A new binding is set on every call and replaces the previous one; it reads IsRead
			// from Data, not from the status argument, and OneWay writes nothing back.
			Binding binding = new Binding("IsRead");
			binding.Source = Data;
			binding.Mode = BindingMode.OneWay;
			binding.Converter = new StatusIsReadConverter();
			lblContent.SetBinding(TextBlock.ForegroundProperty, binding);
			// Without link content the title is set to empty so an earlier status's title does not
			// remain.
			if (status.LinkContent != null)
			{
				lblTitle.Text = status.LinkContent.Title;
			}
			else
			{
				lblTitle.Text = string.Empty;
			}
			// This Uri is built outside any try, and UriKind.Absolute makes a relative ImageUrl
			// throw out of UpdateData.
			if (string.IsNullOrEmpty(status.ImageUrl))
			{
				image.Visibility = Visibility.Collapsed;
				return;
			}
			image.Visibility = Visibility.Visible;
			image.Source = new BitmapImage(new Uri(status.ImageUrl, UriKind.Absolute));
		}
	}
}
