/*
 * Pins a section to the start screen as a flip tile and finds an already pinned tile for it.
 * PinToStart builds a deep-link page URI chosen by section kind, asks GetTile whether a matching
 * tile exists, and either creates one with GetTileData's images or shows a toast. GetTile
 * recognises a tile by a key that must be a substring of the URI PinToStart produced, so the two
 * branch chains have to stay in step.
 */
using Microsoft.Phone.Shell;
using System;
using System.Linq;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.ScheduledAgent.Common;
using CydaLin.Cherry.Service.Models;

namespace CydaLin.Cherry.Phone.Core
{
    public static class LiveTileUtils
    {
        /// <summary>
        /// 固定到桌面
        /// </summary>
        /// <param name="section"></param>
        public static void PinToStart(Section section)
        {
            string navigationUri = string.Empty;
            // The checks run in order topic, recommend, image, then the default page, so a section
            // matching several kinds takes the first.
            if (SectionHelper.IsTopicSection(section))
            {
                navigationUri = string.Format("/TopicDetailsPage.xaml?SectionID={0}&DeepLink=true", section.SectionID);
            }
            else if (SectionHelper.IsRecommandSection(section))
            {
                navigationUri = "/AppRecommendPage.xaml?DeepLink=true";
            }
            else if (SectionHelper.IsImageSection(section))
            {
                navigationUri = string.Format("/SectionImagePage.xaml?ID={0}&SectionID={1}&SectionType={2}&SectionTitle={3}&DeepLink=true", section.ID, section.SectionID, section.SectionType, section.Title);
            }
            else
            {
                navigationUri = string.Format("/SectionPage.xaml?section_identity={0}&section_title={1}&section_id={2}&DeepLink=true", section.SectionIdentity, section.Title, section.ID);
            }

            FlipTileData tileData = GetTileData(section);
            ShellTile tile = GetTile(section);
            if (tile == null)
            {
                // The final true allows the wide tile size, which shows WideBackgroundImage from
                // the tile data.
                ShellTile.Create(new Uri(navigationUri, UriKind.Relative), tileData, true);
            }
            else
            {
                ToastPrompt.Show("已经固定到桌面");
            }
        }

        /// <summary>
        /// 创建FlipTiles的TileData
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        private static FlipTileData GetTileData(Section section)
        {
            string relativeDefaultImg = TileHelper.CreateDefaultBackgroundImage(section.SectionID, section.SectionType);
            string relativeBackImg = TileHelper.CreateBackBackgroundImage(section.SectionID, section.SectionType, null);
            string relativeWideImg = TileHelper.CreateWideBackgroundImage(section.SectionID, section.SectionType, null);

            // The isostore: prefix turns the helper's relative paths into absolute URIs pointing
            // into isolated storage, since Uri(string) requires an absolute address.
            string defaultImg = "isostore:" + relativeDefaultImg;
            string backImg = "isostore:" + relativeBackImg;
            string wideImg = "isostore:" + relativeWideImg;

            // The small and normal faces share the default image; only the back and wide faces get
            // their own.
            FlipTileData data = new FlipTileData()
            {
                Title = section.Title,
                SmallBackgroundImage = new Uri(defaultImg),
                BackgroundImage = new Uri(defaultImg),
                BackBackgroundImage = new Uri(backImg),
                WideBackgroundImage = new Uri(wideImg),
            };
            return data;
        }

        /// <summary>
        /// Returns null when no active tile's navigation URI contains the key.
        /// </summary>
        public static ShellTile GetTile(Section section)
        {
            string tileIdentify = string.Empty;
            if (SectionHelper.IsTopicSection(section))
            {
                // Example: SectionID 12 gives the key /TopicDetailsPage.xaml?SectionID=12&, which
                // is contained in the pinned URI
                // /TopicDetailsPage.xaml?SectionID=12&DeepLink=true.
                tileIdentify = string.Format("/TopicDetailsPage.xaml?SectionID={0}&", section.SectionID);
            }
            else if (SectionHelper.IsRecommandSection(section))
            {
                tileIdentify = "/AppRecommendPage.xaml";
            }
            else if (SectionHelper.IsImageSection(section))
            {
                tileIdentify = string.Format("/SectionImagePage.xaml?ID={0}&SectionID={1}&SectionType={2}&SectionTitle={3}&", section.ID, section.SectionID, section.SectionType, section.Title);
            }
            else
            {
                // Default sections are matched on section_identity alone, so a different title or
                // ID in the pinned URI still finds the same tile.
                tileIdentify = string.Format("/SectionPage.xaml?section_identity={0}&", section.SectionIdentity);
            }
            // Each key ends with "&", so a tile whose URI holds a longer identity value doesn't match.
            var oTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.OriginalString.Contains(tileIdentify));
            return oTile;
        }
    }
}
