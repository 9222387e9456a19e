/*
 * Builds one tile in the share panel for a third-party account: a 36-pixel icon, a title and,
 * unless the item is marked as last, a dashed divider below. For photo shares the icon path is
 * switched to its Black variant and the title uses a fixed light gray; other share types use the
 * default icon and the theme brush. BuildUI reads Data and the share view model's current type, so
 * both must be set when it runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Service.Settings;

namespace CydaLin.Cherry.Phone.Controls
{
    public class ShareItem : ObservableBaseControl<ThirdPartyBindItem>
    {
        private StackPanel Root;
        private Image image;
        private TextBlock lblTitle;
        private System.Windows.Shapes.Line line;
        protected override void BuildUI()
        {
            bool isPhotoArticle = false;
            if (ViewModelLocator.Instance.ShareVM.CurrentShareType == ShareSourceType.PhotoArticle ||
                ViewModelLocator.Instance.ShareVM.CurrentShareType == ShareSourceType.PhotoNoArticle)
            {
                isPhotoArticle = true;
            }

            string url = String.Empty;
            SolidColorBrush brush;
            if (isPhotoArticle)
            {
                // Replace changes every occurrence of "Generic" in the path, which points the icon
                // at its Black variant.
                url = Data.ImageUrl.Replace("Generic", "Black");
                brush = new SolidColorBrush(Color.FromArgb(0xFF, 0xCC, 0xCC, 0xCC));
            }
            else
            {
                url = Data.ImageUrl;
                brush = Application.Current.Resources["CherryShareForeBrush"] as SolidColorBrush;
            }
            Root = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                Width = 108
            };
            image = new Image
            {
                Width = 36,
                Height = 36,
                Margin = new Thickness(0, 18, 0, 18),
                Source = new BitmapImage(new Uri(url, UriKind.Relative))
            };
            Root.Children.Add(image);

            lblTitle = new TextBlock
            {
                FontSize = 18,
                Foreground = brush,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                FontFamily = (System.Windows.Media.FontFamily)Application.Current.Resources["CherryFontFamilyDefault"],
                FontWeight = (FontWeight)Application.Current.Resources["CherryFontWeightDefault"],
                Text = Data.AccountType == ThirdPartyBindType.Evernote ? "Evernote" : Data.BindTitle
            };
            Root.Children.Add(lblTitle);

            if (!Data.IsLastLine)
            {
                // The dash pattern is measured in multiples of the stroke thickness. With
                // thickness 1 it draws 3-pixel dashes and 1-pixel gaps across the full 108-pixel
                // width.
                line = new System.Windows.Shapes.Line
                {
                    Stroke = Application.Current.Resources["CherryDarkGrayBrush"] as SolidColorBrush,
                    StrokeThickness = 1,
                    StrokeDashArray = new DoubleCollection { 3, 1 },
                    X1 = 0,
                    X2 = 108,
                    Width = 108,
                    Margin = new Thickness(0, 22, 0, 0),
                    Opacity = 0.5
                };
                Root.Children.Add(line);
            }
            this.Content = Root;
        }
    }
}
