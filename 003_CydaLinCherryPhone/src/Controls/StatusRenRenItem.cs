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

		private Image image;

		private Line line;

		protected override void BuildUI()
		{
			Root = new Grid();
			Root.Width = 432.0;
			RowDefinition item = new RowDefinition();
			Root.RowDefinitions.Add(item);
			RowDefinition item2 = new RowDefinition();
			Root.RowDefinitions.Add(item2);
			spRefresh = BuildRefreshPanel() as StackPanel;
			spContent = BuildSPContent();
			Grid.SetRow(spRefresh, 0);
			Grid.SetRow(spContent, 1);
			// Visibility is set here for the first build, and UpdateData sets it again when the
			// item is reused for another status.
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
			StackPanel stackPanel2 = stackPanel;
			stackPanel2.HorizontalAlignment = HorizontalAlignment.Center;
			StackPanel stackPanel3 = stackPanel2;
			// The negative top margin of 75 lifts the tip above the item's own bounds, so it only
			// comes into view when the list is pulled past its top.
			stackPanel3.Margin = new Thickness(0.0, -75.0, 0.0, 0.0);
			StackPanel stackPanel4 = stackPanel3;
			imageRefreshArrow = new Image();
			imageRefreshArrow.Width = 36.0;
			imageRefreshArrow.Height = 36.0;
			imageRefreshArrow.Margin = new Thickness(0.0, 0.0, 12.0, 0.0);
			imageRefreshArrow.Source = new BitmapImage(new Uri("/Assets/Images/Generic/upA.png", UriKind.Relative));
			Image element = imageRefreshArrow;
			lblRefreshTip = new TextBlock();
			lblRefreshTip.FontSize = (double)Application.Current.Resources["CherryExtraNormalFontSize"];
			lblRefreshTip.Foreground = (Application.Current.Resources["CherryRefreshPanelForground"] as SolidColorBrush);
			lblRefreshTip.VerticalAlignment = VerticalAlignment.Center;
			lblRefreshTip.Text = "松开可以刷新";
			TextBlock element2 = lblRefreshTip;
			stackPanel4.Children.Add(element);
			stackPanel4.Children.Add(element2);
			return stackPanel4;
		}

		/// <summary>
		/// Returns early for the IsFirst entry, so none of its content fields are written and any
		/// text left from a reused item stays in hidden controls.
		/// </summary>
		protected override void UpdateData(Status t, Status status)
		{
			if (status.IsFirst)
			{
				spRefresh.Visibility = Visibility.Visible;
				spContent.Visibility = Visibility.Collapsed;
				return;
			}
			spRefresh.Visibility = Visibility.Collapsed;
			spContent.Visibility = Visibility.Visible;
			if (!string.IsNullOrEmpty(status.UserAvatarUrl))
			{
				// A malformed avatar URL makes the Uri constructor throw. The exception is
				// swallowed so the rest of the entry still binds, and the previous avatar stays in
				// place.
				try
				{
					imageAvatar.Source = new BitmapImage(new Uri(status.UserAvatarUrl, UriKind.RelativeOrAbsolute));
				}
				catch (Exception)
				{
				}
			}
			// The old user name is kept when the status has no user or name. The Weibo item clears
			// it to empty instead.
			if (status.User != null && !string.IsNullOrEmpty(status.User.UserName))
			{
				lblUserName.Text = status.User.UserName;
			}
			lblTime.Text = status.ShowTime;
			lblContent.Text = status.Content;
			// The binding uses Data, not the status argument, so the content colour follows the
			// IsRead flag of the control's current data item.
			Binding binding = new Binding("IsRead");
			binding.Source = Data;
			binding.Mode = BindingMode.OneWay;
			binding.Converter = new StatusIsReadConverter();
			Binding binding2 = binding;
			lblContent.SetBinding(TextBlock.ForegroundProperty, binding2);
			if (status.LinkContent != null)
			{
				lblTitle.Text = status.LinkContent.Title;
			}
			// Returns early when there is no picture. That is the last step, so nothing else is
			// skipped.
			if (string.IsNullOrEmpty(status.ImageUrl))
			{
				image.Visibility = Visibility.Collapsed;
				return;
			}
			image.Visibility = Visibility.Visible;
			// This Uri is Absolute-only, so a relative ImageUrl throws here, and it is not caught.
			image.Source = new BitmapImage(new Uri(status.ImageUrl, UriKind.Absolute));
		}
	}
}
