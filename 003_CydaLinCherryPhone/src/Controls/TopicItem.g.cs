namespace CydaLin.Cherry.Phone.Controls
{
	public class TopicItem : global::CydaLin.Cherry.Phone.Controls.ImageContentControl<global::CydaLin.Cherry.Service.Models.Status>
	{
		private global::System.Windows.Controls.Grid Root;
		private global::System.Windows.Controls.Grid gridHeader;
		private global::System.Windows.Controls.Image imageTopicCover;
		private global::System.Windows.Controls.Image imageTopic;
		private global::System.Windows.Controls.StackPanel spTagAndTitle;
		private global::System.Windows.Controls.Image imageTopicTag;
		private global::System.Windows.Controls.TextBlock lblTopicTitle;
		private global::System.Windows.Controls.Image imageLine;
		private global::System.Windows.Controls.Grid gridContent;
		private global::System.Windows.Controls.TextBlock lblTitle;
		private global::System.Windows.Controls.TextBlock lblTimeAndUser;
		private global::System.Windows.Controls.Border borderImage;
		private global::System.Windows.Controls.Image imageCover;
		protected override void BuildUI()
		{
			Root = new global::System.Windows.Controls.Grid()
						{
							Width = 480,
							HorizontalAlignment = global::System.Windows.HorizontalAlignment.Center
						};
			gridHeader = BuildGridHeader();
			gridContent = BuildGridContent();
			Root.Children.Add(gridHeader);
			Root.Children.Add(gridContent);
			this.Content = Root;
		}
		private global::System.Windows.Controls.Grid BuildGridHeader()
		{
			global::System.Windows.Controls.Grid grid = new global::System.Windows.Controls.Grid()
															{
																Width = 480,
																Margin = new global::System.Windows.Thickness(0, 0, 0, 24),
																HorizontalAlignment = global::System.Windows.HorizontalAlignment.Stretch
															};
			grid.RowDefinitions.Add(new global::System.Windows.Controls.RowDefinition());
			grid.RowDefinitions.Add(new global::System.Windows.Controls.RowDefinition());
			grid.RowDefinitions.Add(new global::System.Windows.Controls.RowDefinition());
			imageTopic = new global::System.Windows.Controls.Image()
							{
								Width = 480,
								Height = 210,
								Stretch = global::System.Windows.Media.Stretch.UniformToFill
							};
			global::System.Windows.Controls.Grid.SetRow(imageTopic, 0);
			imageTopicCover = new global::System.Windows.Controls.Image()
								{
									Width = 480,
									Height = 210,
									Source = new global::System.Windows.Media.Imaging.BitmapImage(new global::System.Uri(global::System.Windows.Application.Current.Resources["CherryImageTopicCover"] as string, global::System.UriKind.Relative)),
									Stretch = global::System.Windows.Media.Stretch.UniformToFill
								};
			global::System.Windows.Controls.Grid.SetRow(imageTopicCover, 0);
			spTagAndTitle = new global::System.Windows.Controls.StackPanel()
							{
								Width = 480,
								MinHeight = 60,
								Orientation = global::System.Windows.Controls.Orientation.Horizontal,
								Background = (global::System.Windows.Application.Current.Resources["CherryTopicTopicBackBrush"] as global::System.Windows.Media.SolidColorBrush) as global::System.Windows.Media.Brush
							};
			imageTopicTag = new global::System.Windows.Controls.Image()
							{
								Width = 40,
								Height = 40,
								Margin = new global::System.Windows.Thickness(14, 10, 12, 10),
								VerticalAlignment = global::System.Windows.VerticalAlignment.Center,
								Source = new global::System.Windows.Media.Imaging.BitmapImage(new global::System.Uri(global::System.Windows.Application.Current.Resources["CherryImageTopicTag"] as string, global::System.UriKind.Relative))
							};
			lblTopicTitle = new global::System.Windows.Controls.TextBlock()
							{
								FontSize = 24,
								Width = 410,
								Margin = new global::System.Windows.Thickness(0, 12, 10, 12),
								TextWrapping = global::System.Windows.TextWrapping.Wrap,
								Foreground = (global::System.Windows.Application.Current.Resources["CherryTopicTitleBrush"] as global::System.Windows.Media.SolidColorBrush) as global::System.Windows.Media.Brush,
								VerticalAlignment = global::System.Windows.VerticalAlignment.Center
							};
			spTagAndTitle.Children.Add(imageTopicTag);
			spTagAndTitle.Children.Add(lblTopicTitle);
			global::System.Windows.Controls.Grid.SetRow(spTagAndTitle, 1);
			imageLine = new global::System.Windows.Controls.Image()
						{
							Width = 432,
							Height = 10,
							Source = new global::System.Windows.Media.Imaging.BitmapImage(new global::System.Uri(global::System.Windows.Application.Current.Resources["CherryImageTopicLine"] as string, global::System.UriKind.Relative))
						};
			global::System.Windows.Controls.Grid.SetRow(imageLine, 2);
			grid.Children.Add(imageTopic);
			grid.Children.Add(imageTopicCover);
			grid.Children.Add(spTagAndTitle);
			grid.Children.Add(imageLine);
			return grid;
		}
		private global::System.Windows.Controls.Grid BuildGridContent()
		{
			global::System.Windows.Controls.Grid grid = new global::System.Windows.Controls.Grid()
															{
																Width = 432,
																HorizontalAlignment = global::System.Windows.HorizontalAlignment.Stretch,
																Margin = new global::System.Windows.Thickness(0, 0, 0, 36)
															};
			global::CydaLin.Cherry.Controls.CherryTiltEffect.SetIsTiltEnabled(grid, true);
			grid.RowDefinitions.Add(new global::System.Windows.Controls.RowDefinition());
			grid.RowDefinitions.Add(new global::System.Windows.Controls.RowDefinition());
			grid.ColumnDefinitions.Add(new global::System.Windows.Controls.ColumnDefinition()
										{
											Width = new global::System.Windows.GridLength(1, global::System.Windows.GridUnitType.Star)
										});
			grid.ColumnDefinitions.Add(new global::System.Windows.Controls.ColumnDefinition()
										{
											Width = new global::System.Windows.GridLength(0, global::System.Windows.GridUnitType.Auto)
										});
			lblTitle = new global::System.Windows.Controls.TextBlock()
						{
							FontSize = (double)(global::System.Windows.Application.Current.Resources["CherryNormalFontSize"]),
							MaxWidth = 426,
							TextWrapping = global::System.Windows.TextWrapping.Wrap,
							HorizontalAlignment = global::System.Windows.HorizontalAlignment.Left
						};
			global::System.Windows.Controls.Grid.SetRow(lblTitle, 0);
			global::System.Windows.Controls.Grid.SetColumn(lblTitle, 0);
			lblTimeAndUser = new global::System.Windows.Controls.TextBlock()
								{
									FontSize = (double)(global::System.Windows.Application.Current.Resources["CherrySmallFontSize"]),
									Foreground = (global::System.Windows.Application.Current.Resources["CherryDarkGrayBrush"] as global::System.Windows.Media.SolidColorBrush) as global::System.Windows.Media.Brush,
									HorizontalAlignment = global::System.Windows.HorizontalAlignment.Left,
									Margin = new global::System.Windows.Thickness(0, 12, 0, 0)
								};
			global::System.Windows.Controls.Grid.SetRow(lblTimeAndUser, 1);
			global::System.Windows.Controls.Grid.SetColumn(lblTimeAndUser, 0);
			borderImage = new global::System.Windows.Controls.Border()
							{
								BorderThickness = new global::System.Windows.Thickness(1),
								BorderBrush = (global::System.Windows.Application.Current.Resources["CherryDefaultBorderBrush"] as global::System.Windows.Media.SolidColorBrush) as global::System.Windows.Media.Brush,
								Width = 96,
								Height = 96,
								HorizontalAlignment = global::System.Windows.HorizontalAlignment.Right,
								VerticalAlignment = global::System.Windows.VerticalAlignment.Top
							};
			imageCover = new global::System.Windows.Controls.Image()
							{
								VerticalAlignment = global::System.Windows.VerticalAlignment.Center,
								HorizontalAlignment = global::System.Windows.HorizontalAlignment.Center,
								Stretch = global::System.Windows.Media.Stretch.UniformToFill
							};
			borderImage.Child = imageCover;
			global::System.Windows.Controls.Grid.SetRow(borderImage, 0);
			global::System.Windows.Controls.Grid.SetRowSpan(borderImage, 2);
			global::System.Windows.Controls.Grid.SetColumn(borderImage, 1);
			grid.Children.Add(lblTitle);
			grid.Children.Add(lblTimeAndUser);
			grid.Children.Add(borderImage);
			return grid;
		}
		protected override void UpdateData(global::CydaLin.Cherry.Service.Models.Status o, global::CydaLin.Cherry.Service.Models.Status status)
		{
			if (Data.IsFirst)
			{
				gridHeader.Visibility = global::System.Windows.Visibility.Visible;
				gridContent.Visibility = global::System.Windows.Visibility.Collapsed;
				lblTopicTitle.Text = ViewModelLocator.Instance.TopicDetailsVM.TopicTitle;
				global::System.Windows.Data.Binding ImageSrcBinding = new global::System.Windows.Data.Binding("TopicBitmapImage")
																		{
																			Source = ViewModelLocator.Instance.TopicDetailsVM,
																			Mode = global::System.Windows.Data.BindingMode.OneWay
																		};
				imageTopic.SetBinding(global::System.Windows.Controls.Image.SourceProperty, ImageSrcBinding);
			}
			else
			{
				gridHeader.Visibility = global::System.Windows.Visibility.Collapsed;
				gridContent.Visibility = global::System.Windows.Visibility.Visible;
				Root.Margin = new global::System.Windows.Thickness(0);
				string title = string.Empty;
				if (status.LinkContent != null && !string.IsNullOrEmpty(status.LinkContent.Title))
				{
					title = status.LinkContent.Title;
				}
				else
				{
					if (!string.IsNullOrEmpty(status.Content))
					{
						title = status.Content.Length > 30 ? status.Content.Substring(0, 30) : status.Content;
					}
					else
					{
						title = "暂无标题";
					}
				}
				lblTitle.Text = title;
				lblTimeAndUser.Text = status.ShowTime + "  " + status.ShowSource;
				global::System.Windows.Data.Binding IsReadBinding = new global::System.Windows.Data.Binding("IsRead")
																		{
																			Source = Data,
																			Mode = global::System.Windows.Data.BindingMode.OneWay,
																			Converter = new global::CydaLin.Cherry.Phone.Converters.StatusIsReadConverter()
																		};
				lblTitle.SetBinding(global::System.Windows.Controls.TextBlock.ForegroundProperty, IsReadBinding);
				if (string.IsNullOrEmpty(status.ImageUrl) || App.Settings.Basic.IsEnableTextMode)
				{
					borderImage.Visibility = global::System.Windows.Visibility.Collapsed;
				}
				else
				{
					borderImage.Visibility = global::System.Windows.Visibility.Visible;
					if (Data.IsImageLoaded)
					{
						imageCover.Source = Data.ImgSource;
						imageCover.Width = 96;
						imageCover.Height = 96;
					}
					else
					{
						imageCover.Source = new global::System.Windows.Media.Imaging.BitmapImage(new global::System.Uri(global::System.Windows.Application.Current.Resources["CherryImageLoading"].ToString(), global::System.UriKind.Relative));
						imageCover.Width = 24.5;
						imageCover.Height = 19.5;
					}
				}
			}
		}
		protected override void LoadImages()
		{
			if (IsVisible(imageCover) && !Data.IsImageLoaded)
			{
				if (App.Session.CurrentSection == null)
				{
					return;
				}
				string localfilename = global::CydaLin.Cherry.Phone.Helper.ImageHelper.GetImageStoreUrl(global::CydaLin.Cherry.Service.Constants.StatusesThumbnailDir + global::CydaLin.Cherry.Service.Constants.DirectorySeparatorChar + App.Session.CurrentSection.SectionIdentity, Data.ImageUrl);
				global::CydaLin.Cherry.Phone.Helper.ImageTask task = new global::CydaLin.Cherry.Phone.Helper.ImageTask()
																		{
																			State = Data
																		};
				if (global::CydaLin.Cherry.Framework.Phone.IsolatedStorageFileUtils.FileExists(localfilename))
				{
					task.DownLoadUrl = localfilename;
				}
				else
				{
					task.DownLoadUrl = global::CydaLin.Cherry.Phone.Helper.ImageHelper.GetTarget(Data.ImageUrl, global::CydaLin.Cherry.Phone.Helper.ImageHelper.ThumbnailImageWidth);
					task.StoreUrl = localfilename;
				}
				task.Complated += new global::CydaLin.Cherry.Phone.Helper.DownLoadCompleted(task_Complated);
				global::CydaLin.Cherry.Phone.Helper.ImageDLoader.DownLoad(task);
			}
		}
		private void task_Complated(object sender, global::CydaLin.Cherry.Phone.Helper.DLoadComplateEventArgs e)
		{
			global::CydaLin.Cherry.Phone.Helper.ImageTask taskObj = sender as global::CydaLin.Cherry.Phone.Helper.ImageTask;
			global::CydaLin.Cherry.Service.Models.Status statustmp = taskObj.State as global::CydaLin.Cherry.Service.Models.Status;
			statustmp.SetImgSource(e.DLoadSource);
			if (IsVisible(imageCover) && Data.Equals(statustmp))
			{
				imageCover.Source = e.DLoadSource;
				imageCover.Width = 96;
				imageCover.Height = 96;
				AnimationShow(imageCover, 100);
			}
		}
	}
}
