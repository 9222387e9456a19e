/*
 * Builds one row of a folder list: a folder icon, a title and an arrow laid out side by side, plus
 * separator images or lines that depend on the skin and on the item's position. All layout choices
 * are made once in BuildUI from Data and the skin setting, so Data must already be set when it
 * runs. UpdateData afterwards changes only the title text. The tilt effect covers the whole
 * 480-wide root.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using CydaLin.Cherry.Service.Models;
using System.Windows.Media.Imaging;
using Image = System.Windows.Controls.Image;

namespace CydaLin.Cherry.Phone.Controls
{
    public class FolderItem : ObservableBaseControl<Folder>
    {

        #region Views
        StackPanel Root;
        Image imageUpLine;
        Image imageDowmLine;
        Image imageFolder;
        TextBlock lblFolderTitle;
        Image imageArrow;
        /// <summary>
        /// Holds the dashed separator. It is assigned only for non-last items under the white skin
        /// and stays null otherwise.
        /// </summary>
        Line line;
        #endregion

        #region 视图构建
        protected override void BuildUI()
        {
            Root = new StackPanel()
            {
                Orientation = Orientation.Vertical,
                Width=480,
            };
            CydaLin.Cherry.Controls.CherryTiltEffect.SetIsTiltEnabled(Root, true);
            // The skin is read only while building, so the separators follow the skin that was
            // active at that moment.
            bool isWhiteSkin = App.Settings.IsWhiteSkin();
            if (Data.IsFirstItem)
            {
                if (isWhiteSkin)
                {
                    // A height of 10 with a bottom margin of -10 lets this line overlap the folder
                    // row below it instead of pushing that row down.
                    imageUpLine = new Image()
                    {
                        Opacity=0.5,
                        Height=10,
                        Margin=new Thickness(0,0,0,-10),
                        HorizontalAlignment=HorizontalAlignment.Center,
                        Source = new BitmapImage(new Uri((string)Application.Current.Resources["CherryImageTopicLine"], UriKind.Relative)),
                    };
                    Root.Children.Add(imageUpLine);
                }
            }
            // The 24 left margin matches the indent of the dashed separator, so the icon and the
            // line start at the same x.
            StackPanel folder = new StackPanel()
            {
                Height=80,
                Margin=new Thickness(24,0,0,0),
                Orientation=Orientation.Horizontal,
            };
            imageFolder = new Image()
            {
                Width=48,
                Height=48,
                Margin=new Thickness(0,0,12,0),
                VerticalAlignment=VerticalAlignment.Center,
                Source=new BitmapImage(new Uri((string)Application.Current.Resources["CherryImageReaderFolder"], UriKind.Relative)),
            };
            lblFolderTitle = new TextBlock()
            {
                FontSize=24,
                VerticalAlignment=VerticalAlignment.Center,
                Foreground=Application.Current.Resources["CherryMiddleBlackBrush"] as SolidColorBrush,
            };
            imageArrow = new Image()
            {
                Width=24,
                Height=24,
                VerticalAlignment=VerticalAlignment.Center,
                Source=new BitmapImage(new Uri((string)Application.Current.Resources["CherryImageReaderFolderArrow"], UriKind.Relative)),
            };
            folder.Children.Add(imageFolder);
            folder.Children.Add(lblFolderTitle);
            folder.Children.Add(imageArrow);
            Root.Children.Add(folder);
            // Under the white skin, the last row gets a solid 1-pixel image line and every other
            // row gets a dashed line. Other skins get no bottom separator.
            if (isWhiteSkin)
            {
                if (Data.IsLastItem)
                {
                    imageDowmLine = new Image()
                    {
                        Height=1,
                        HorizontalAlignment=HorizontalAlignment.Center,
                        Source=new BitmapImage(new Uri("/Assets/Images/Generic/Share/share_span_line.png", UriKind.Relative)),
                    };
                    Root.Children.Add(imageDowmLine);
                }
                else
                {

                    Line l = new Line()
                    {
                        Stroke = Application.Current.Resources["CherryDarkGrayBrush"] as SolidColorBrush,
                        StrokeThickness = 1,
                        StrokeDashArray = new DoubleCollection() { 3, 1 },
                        X1 = 0,
                        X2 = 432,
                        Margin = new Thickness(24, 0, 0, 0),
                        Opacity = 0.5,
                    };
                    line = l;
                    Root.Children.Add(line);
                }
            }
            Content = Root;

        }

        protected override void UpdateData(Service.Models.Folder o, Service.Models.Folder n)
        {
            // Titles longer than 14 characters are cut to 14 characters plus "...", so a
            // 20-character title becomes 17 characters. A title of exactly 14 stays whole, and
            // null passes through. The text is read from Data, not from the n argument.
            lblFolderTitle.Text = Data.Title!=null&&Data.Title.Length>14?Data.Title.Substring(0,14)+"..."
                :Data.Title;
        }
        #endregion
    }
}
