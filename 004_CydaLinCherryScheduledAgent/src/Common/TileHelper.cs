/*
 * Draws section tile faces and saves them as images. Build composes a Grid of the tile's size,
 * filled with a solid colour and the section's cached cover when one exists; given a message, it
 * adds the message picture and a dark translucent strip with title and user name. Save renders
 * that Grid to a bitmap, writes it as JPEG to isolated storage and returns the path. Each public
 * Create method pairs one Build with one Save, and UpdateShellTile feeds the back and wide results
 * to an existing tile.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.ScheduledAgent.Models;
using CydaLin.Cherry.Service;

namespace CydaLin.Cherry.ScheduledAgent.Common
{
    /// <summary>
    /// 生成栏目磁贴图片（存入独立存储 /Shared/ShellContent，返回以 / 开头的路径）并更新磁贴。
    /// 须在 UI 线程调用。
    /// </summary>
    public static class TileHelper
    {
        /// <summary>
        /// Files are written here and every returned path begins with it, so the tile can reach
        /// them through the isostore: scheme.
        /// </summary>
        private const string TileDir = "/Shared/ShellContent/";
        /// <summary>
        /// Side of the square tile in pixels, and the height of every image, the wide one included.
        /// </summary>
        private const int TileSize = 336;
        private const int WideWidth = 691;

        /// <summary>
        /// 正面：栏目封面（已缓存时）。
        /// </summary>
        public static string CreateDefaultBackgroundImage(string sectionID, string sectionType)
        {
            return Save(Build(TileSize, sectionID, sectionType, null), TileSize, "front", sectionID, sectionType);
        }

        /// <summary>
        /// 背面：最新消息的图片、标题与作者；message 为 null 时同正面。
        /// </summary>
        public static string CreateBackBackgroundImage(string sectionID, string sectionType, MessageItem message)
        {
            return Save(Build(TileSize, sectionID, sectionType, message), TileSize, "back", sectionID, sectionType);
        }

        /// <summary>
        /// 宽磁贴，内容同背面。
        /// </summary>
        public static string CreateWideBackgroundImage(string sectionID, string sectionType, MessageItem message)
        {
            return Save(Build(WideWidth, sectionID, sectionType, message), WideWidth, "wide", sectionID, sectionType);
        }

        /// <summary>
        /// 用最新消息更新磁贴的背面和宽磁贴图片。
        /// </summary>
        public static void UpdateShellTile(UpdateTile item, MessageItem message)
        {
            // Only the back and wide images change. The isostore: prefix turns each stored path
            // into an absolute URI, and both images are rendered and saved before Update is
            // called.
            item.Tile.Update(new FlipTileData
            {
                BackBackgroundImage = new Uri("isostore:" + CreateBackBackgroundImage(item.SectionID, item.SectionType, message), UriKind.Absolute),
                WideBackgroundImage = new Uri("isostore:" + CreateWideBackgroundImage(item.SectionID, item.SectionType, message), UriKind.Absolute)
            });
        }

        private static Grid Build(int width, string sectionID, string sectionType, MessageItem message)
        {
            // Height is always TileSize and only the width differs between square and wide. The
            // opaque solid colour shows wherever no cover or picture lies over it.
            Grid root = new Grid
            {
                Width = width,
                Height = TileSize,
                Background = new SolidColorBrush(Color.FromArgb(255, 0xD8, 0x3B, 0x3B))
            };

            // The app caches each section's cover as Covers/TYPE_ID.png (its SectionIdentity).
            string cover = Constants.SectionsCoversDir + Constants.DirectorySeparatorChar + sectionType + "_" + sectionID + ".png";
            // Without a cached cover the tile shows only the background colour, plus any message
            // layers.
            if (IsolatedStorageFileUtils.FileExists(cover))
            {
                BitmapImage image = new BitmapImage();
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                using (Stream stream = store.OpenFile(cover, FileMode.Open, FileAccess.Read))
                {
                    // SetSource is called inside the using blocks, so it reads the stream before
                    // the store and stream are disposed.
                    image.SetSource(stream);
                }
                root.Children.Add(new Image { Source = image, Stretch = Stretch.UniformToFill });
            }

            // Front tiles stop here, so with a null message the back and wide images look like the
            // front at their own width.
            if (message == null)
                return root;

            // Later children draw on top: the message picture covers the section cover, and the
            // text band covers both.
            if (!string.IsNullOrEmpty(message.Image))
            {
                root.Children.Add(new Image { Source = new BitmapImage(new Uri(message.Image, UriKind.Absolute)), Stretch = Stretch.UniformToFill });
            }
            // Aligned to the bottom, the band is only as tall as its two text lines need. Alpha
            // 160 lets the picture show through it.
            StackPanel band = new StackPanel
            {
                VerticalAlignment = VerticalAlignment.Bottom,
                Background = new SolidColorBrush(Color.FromArgb(160, 0, 0, 0))
            };
            band.Children.Add(new TextBlock { Text = message.Title, TextWrapping = TextWrapping.Wrap, FontSize = 28, Foreground = new SolidColorBrush(Colors.White), Margin = new Thickness(12, 6, 12, 0) });
            band.Children.Add(new TextBlock { Text = message.UserName, FontSize = 20, Foreground = new SolidColorBrush(Colors.White), Margin = new Thickness(12, 0, 12, 8) });
            root.Children.Add(band);
            return root;
        }

        /// <summary>
        /// Renders the tree to a width × TileSize bitmap and stores it as JPEG. Side "back", type
        /// "3" and id "12" give /Shared/ShellContent/tile_back_3_12.jpg. A given section and side
        /// always get the same file name, so each save replaces the previous image.
        /// </summary>
        private static string Save(Grid root, int width, string side, string sectionID, string sectionType)
        {
            WriteableBitmap bitmap = new WriteableBitmap(width, TileSize);
            bitmap.Render(root, null);
            // Invalidate commits the rendered tree to the bitmap's pixels before they are encoded.
            bitmap.Invalidate();

            MemoryStream stream = new MemoryStream();
            // Orientation 0 and JPEG quality 90 out of 100.
            bitmap.SaveJpeg(stream, width, TileSize, 0, 90);
            string path = TileDir + string.Format("tile_{0}_{1}_{2}.jpg", side, sectionType, sectionID);
            // The folder is created first so the write has somewhere to go on the very first save.
            IsolatedStorageFileUtils.CreateDirectory(TileDir);
            IsolatedStorageFileUtils.WriteTo(stream.ToArray(), "image/jpeg", path);
            return path;
        }
    }
}
