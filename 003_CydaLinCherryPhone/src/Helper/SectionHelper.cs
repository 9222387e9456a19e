/*
 * Classifies content sections by their SectionID or SectionType string and derives the addresses a
 * section needs: remote and local cover images, and the page to open. Type codes are compared as
 * strings, either with the decimal value of a SectionType enum member or with literal codes.
 * Several rules match on a prefix or keep only the first character of the type. Cover URLs fill
 * Constants templates with a suffix chosen from the type, or with SectionIdentity when no type
 * rule applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service;

namespace CydaLin.Cherry.Phone.Helper
{
    public class SectionHelper
    {
        /// <summary>
        /// Section IDs that GetNavUrl sends to the image page; IsImageSection matches them as exact
        /// strings.
        /// </summary>
        private static List<string> imageSections;

        static SectionHelper()
        {
            imageSections = new List<string>
            {
                "1138207",
                "1151372",
                "1209220",
                "1200289",
                "1120586",
                "1236241",
                "1275784",
                "1276391",
                "1270509",
                "1000681",
                "1149524",
                "1120383",
                "1198566",
                "1151374",
                "1284821",
                "1198553",
                "1210809",
                "1275703",
                "1261523",
                "1276394",
                "1127333",
                "1276392",
                "1209213",
                "1209219",
                "1209221",
                "1209223",
                "1209222",
                "1285424",
                "1142632",
                "1198599",
                "1198563",
                "1256576",
                "1201903",
                "1116214"
            };
        }


        /// <summary>
        /// A null section or null ID simply counts as not an image section.
        /// </summary>
        public static bool IsImageSection(Section section)
        {
            bool isImage = false;
            if (section != null &&
                section.SectionID != null &&
                imageSections.Contains(section.SectionID))
            {
                isImage = true;
            }
            return isImage;
        }

        /// <summary>
        /// Both the ID and the type must match, and unlike IsImageSection a null section throws.
        /// </summary>
        public static bool IsDailyHotSection(Section section)
        {
            if (section.SectionID != null &&
                section.SectionID.Equals("100") &&
                section.SectionType != null &&
                section.SectionType.Equals("33"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the exact type string matches, and a null type gives false.
        /// </summary>
        public static bool IsRecommandSection(Section section)
        {
            if (section.SectionType != null &&
                section.SectionType.Equals("34"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same exact-match rule as the recommendation check, for topic sections.
        /// </summary>
        public static bool IsTopicSection(Section section)
        {
            if (section.SectionType != null &&
                section.SectionType.Equals("32"))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Compares with the enum value written as a decimal string; a null type never matches.
        /// </summary>
        public static bool IsRenRenSection(Section section)
        {
            return section.SectionType == ((int)SectionType.Renren).ToString();
        }

        public static string GetSectionCoverImage(Section section)
        {
            if (section == null)
            {
                return string.Empty;
            }
            string sectionType = (section.SectionType == null) ? "" : section.SectionType;
            string suffix = string.Empty;
            // Full-screen and video types match by prefix, image and Renren only exactly. All of
            // them keep just the first character plus '_', so any matching types with the same
            // first digit share one cover. A null type was turned into "" above and falls through
            // to SectionIdentity.
            if ((sectionType.StartsWith(((int)SectionType.FullScreenImage).ToString()) ||
                sectionType.StartsWith(((int)SectionType.Video).ToString()) ||
                sectionType == ((int)SectionType.Image).ToString() ||
                sectionType == ((int)SectionType.Renren).ToString()))
            {

                suffix = sectionType.Substring(0, 1) + '_';
            }
            else if (sectionType.StartsWith(((int)SectionType.SinaWeibo).ToString()))
            {
                // Weibo types match by prefix but use the full enum value, so every type starting
                // with it maps to one cover.
                suffix = ((int)SectionType.SinaWeibo).ToString() + '_';
            }
            else if (sectionType.StartsWith(((int)SectionType.TecentWeibo).ToString()))
            {
                suffix = ((int)SectionType.TecentWeibo).ToString() + '_';
            }
            else if (sectionType.Equals("32"))
            {
                // Topic sections skip the template and use their own image through
                // ImageHelper.GetTarget.
                return ImageHelper.GetTarget(section.Img, 168);
            }
            else
            {
                // The identity is used without a trailing '_', and a null identity fills the
                // template's placeholder with an empty string.
                suffix = section.SectionIdentity;
            }
            return string.Format(Constants.SectionCoverImageUrl, suffix);
        }

        /// <summary>
        /// A null identity gives a file named just ".png" in the covers folder; a null section
        /// throws.
        /// </summary>
        public static string GetSectionCoverLocalImage(Section section)
        {
            string suffix = section.SectionIdentity == null ? string.Empty : section.SectionIdentity;
            return Constants.SectionsCoversDir + Constants.DirectorySeparatorChar + suffix + ".png";
        }

        /// <summary>
        /// A null SectionType throws. Sina and Tencent Weibo types use a packaged default image
        /// instead of a cached one.
        /// </summary>
        public static string GetSectionCoverLocalSmallImage(Section section)
        {
            if (section.SectionType.StartsWith(((int)SectionType.SinaWeibo).ToString()) ||
                 section.SectionType.StartsWith(((int)SectionType.TecentWeibo).ToString()))
            {
                return "/Assets/Images/Generic/default_small_image.png";
            }

            if (section.SectionType.StartsWith(((int)SectionType.FullScreenImage).ToString()) ||
                section.SectionType.StartsWith(((int)SectionType.Video).ToString()) ||
                section.SectionType.Equals(((int)SectionType.Image).ToString()) ||
                section.SectionType.Equals(((int)SectionType.Renren).ToString()))
            {
                // Within these types only "52" keeps its whole code as the file name, giving
                // "52.png", while any other matching type keeps its first digit, such as "5.png"
                // for a type starting with 5.
                if (section.SectionType.Equals("52"))
                {
                    return Constants.SectionsSmallCoverDir + Constants.DirectorySeparatorChar + section.SectionType + ".png";
                }
                else
                {
                    return Constants.SectionsSmallCoverDir +
                          Constants.DirectorySeparatorChar +
                          section.SectionType.Substring(0, 1) + ".png";
                }
            }
            else
            {

                // Other types are named by SectionIdentity, and a null identity leaves just ".png"
                // after the separator.
                return Constants.SectionsSmallCoverDir +
                          Constants.DirectorySeparatorChar +
                          section.SectionIdentity + ".png";

            }
        }
        /// <summary>
        /// This follows the local small-cover rule, but Sina and Tencent Weibo also go through the
        /// URL template. A null SectionType throws.
        /// </summary>
        public static string GetSectionCoverSmallImage(Section section)
        {
            if (section.SectionType.StartsWith(((int)SectionType.FullScreenImage).ToString()) ||
                section.SectionType.StartsWith(((int)SectionType.Video).ToString()) ||
                section.SectionType.Equals(((int)SectionType.Image).ToString()) ||
                section.SectionType.Equals(((int)SectionType.Renren).ToString()) ||
                section.SectionType.StartsWith(((int)SectionType.SinaWeibo).ToString()) ||
                section.SectionType.StartsWith(((int)SectionType.TecentWeibo).ToString())
                 )
            {
                string suffix = string.Empty;

                // Same "52" exception as the local version; topic sections are checked only after
                // all these prefix rules.
                if (section.SectionType.Equals("52"))
                {
                    suffix = section.SectionType;
                }
                else
                {
                    suffix = section.SectionType.Substring(0, 1);
                } 
                return string.Format(Constants.SectionSmallCoverImageUrl, suffix);
            }
            else if (IsTopicSection(section))
            {
                // The avatar is returned as stored, with no template applied.
                return section.Avatar;
            }
            else
            {
                return string.Format(Constants.SectionSmallCoverImageUrl, section.SectionIdentity);
            }
        }

        /// <summary>
        /// Checks run in order: topic and recommendation types first, then any non-null SubSections
        /// list, even an empty one, then the image ID list. A section in the image list that also
        /// has SubSections therefore opens the group page, and a null section throws.
        /// </summary>
        public static string GetNavUrl(Section section)
        {
            if (section.SectionType == "32" )
            {
                return "/TopicDetailsPage.xaml";
            }
            if (section.SectionType == "34")
            {
                return "/AppRecommendPage.xaml";
            }
            
            if (section.SubSections != null)
            {
                return "/SectionGroupPage.xaml";
            }
            if (IsImageSection(section) )
            {
                return "/SectionImagePage.xaml";
            }
            return "/SectionPage.xaml";
        }

      
    }
}
