/*
 * Builds the request parameters for loading a section's statuses and decides how statuses are
 * shown. GetSinceOrMaxID reads a paging cursor from a boundary status, picking Time, Prev/Next or
 * ID by section type. The caller passes that cursor to GetParameterLoadNew for newer items or
 * GetParameterLoadMore for older items. Both choose a bundle class and fill it by the same
 * section-type rules. StatusAdapter puts a header placeholder in front of a loaded list, and
 * GetStatusType with IsArticleType classifies a status as weibo, article or neither. Section types
 * are compared as the decimal strings of SectionTypeEnum values, by prefix or exact match.
 */
using System.Collections.ObjectModel;
using CydaLin.Cherry.Phone.Common;
using CydaLin.Cherry.Service;
using PBundleStatus = CydaLin.Cherry.Service.Params;
using System;
using System.Windows;
using Microsoft.Phone.Controls;

namespace CydaLin.Cherry.Phone.Helper
{
    public class StatusHelper
    {
        /// <summary>
        /// Returns "0" when status is null, so a caller with no boundary status still gets a
        /// cursor. Branches are tested in order and the first match wins. Only the DataSort branch
        /// reads isSinceID: it takes Prev for a since cursor and Next for a max cursor, while every
        /// other branch returns the same field either way. Any section type not matched falls back
        /// to the status ID.
        /// </summary>
        public static string GetSinceOrMaxID(string sectionType, Service.Models.Status status, bool isSinceID)
        {
            string stmpIDString = "0";
            if (status != null)
            {
                if (sectionType.StartsWith(((int)(SectionTypeEnum.TimeLine)).ToString()) ||
                    sectionType == ((int)(SectionTypeEnum.Topic)).ToString())
                {
                    stmpIDString = status.Time;
                }
                else if (sectionType.StartsWith(((int)(SectionTypeEnum.Functional)).ToString()))
                {
                    stmpIDString = status.Time;
                }
                else if (sectionType == ((int)(SectionTypeEnum.DataSort)).ToString())
                {
                    if (isSinceID)
                    {
                        stmpIDString = status.Prev;
                    }
                    else
                    {
                        stmpIDString = status.Next;
                    }
                }
                else if (sectionType.Equals("33")) // 热门微博
                {
                    stmpIDString = status.Time;
                }
                else
                {
                    stmpIDString = status.ID;
                }
            }
            return stmpIDString;
        }

        /// <summary>
        /// Builds the parameters for fetching items older than maxID. Reader and Functional
        /// prefixes produce a GetReaderArticleBundle, and MyTopic or FeedTopic produce a
        /// StatusGetBundle with the ids swapped. Section type "33" together with section id "100"
        /// produces a GetHotStatusBundle, and everything else a plain StatusGetBundle. Type "33"
        /// with any other section id falls through to the plain bundle.
        /// </summary>
        public static BundleBase GetParameterLoadMore(string loadCount, string maxID, string sectionID, string sectionType, string id = null)
        {
            // The full-text download setting is sent as "1" when enabled and "0" otherwise.
            string stmpShowContent = App.Settings.Download.IsEnableFullText ? "1" : "0";
            // 获取阅读频道的文章
            if (sectionType.StartsWith(((int)SectionTypeEnum.Reader).ToString()) || sectionType.StartsWith(((int)SectionTypeEnum.Functional).ToString()))
            {
                var readerArticleBundle = new PBundleStatus.GetReaderArticleBundle()
                {
                    Count = loadCount,
                };

                // Reader sections page by MaxID, while Functional sections carry the cursor as
                // Continue. This is a prefix test, so composite codes follow the same split.
                if (sectionType.StartsWith(((int)SectionTypeEnum.Reader).ToString()))
                {
                    readerArticleBundle.MaxID = maxID;
                }
                else
                {
                    readerArticleBundle.Continue = maxID;
                }

                if (sectionType == ((int)SectionTypeEnum.Reader).ToString() || sectionType == ((int)SectionTypeEnum.Functional).ToString())
                {
                    readerArticleBundle.SectionID = sectionID;
                    readerArticleBundle.SectionType = sectionType;
                }
                else
                {
                    // A composite code starts with the Reader or Functional value but is longer,
                    // and it is split by character: the first character becomes SectionType, the
                    // second becomes Flag, and sectionID is sent as FolderID. SectionID starts
                    // empty and is replaced by the session's current reader section when one
                    // exists.
                    readerArticleBundle.SectionID = "";
                    readerArticleBundle.SectionType = sectionType.ToCharArray()[0].ToString(); // 创建文件夹类型
                    readerArticleBundle.FolderID = sectionID;
                    readerArticleBundle.Flag = sectionType.ToCharArray()[1].ToString();
                    if (App.Session.ReaderSection != null)
                    {
                        readerArticleBundle.SectionID = App.Session.ReaderSection.SectionID;
                    }
                }
                return readerArticleBundle;
            }
            else if (sectionType == ((int)SectionTypeEnum.MyTopic).ToString() || sectionType == ((int)SectionTypeEnum.FeedTopic).ToString()) // 我的话题 && 信息流话题
            {
                // For topic sections sectionID goes out as UserID and the optional id as
                // SectionID, which stays null when id is omitted.
                var statusGetBundle = new PBundleStatus.StatusGetBundle()
                {
                    MaxID = maxID,
                    Count = loadCount,
                    SectionID = id,
                    SectionType = sectionType,
                    IsShowContent = stmpShowContent,
                    UserID = sectionID
                };
                return statusGetBundle;
            }
            else if (sectionType.Equals("33") && sectionID.Equals("100")) // 热门微博
            {
                PBundleStatus.GetHotStatusBundle getHotStatusBundle = new PBundleStatus.GetHotStatusBundle()
                {
                    MaxID = maxID,
                    Count = loadCount,
                    IsShowContent = stmpShowContent
                };
                return getHotStatusBundle;
            }
            else
            {
                var statusGetBundle = new PBundleStatus.StatusGetBundle()
                {
                    MaxID = maxID,
                    Count = loadCount,
                    SectionID = sectionID,
                    SectionType = sectionType,
                    IsShowContent = stmpShowContent
                };
                return statusGetBundle;
            }
        }

        /// <summary>
        /// Mirrors GetParameterLoadMore with the same branch order but asks for items newer than
        /// sinceID. SinceID replaces MaxID and, for Functional sections, Timestamp replaces
        /// Continue. A change to the branch rules in one method needs the same change in the other
        /// so both paging directions build the same bundle type for a section.
        /// </summary>
        public static BundleBase GetParameterLoadNew(string loadCount, string sinceID, string sectionID, string sectionType, string id = null)
        {
            string stmpShowContent = App.Settings.Download.IsEnableFullText ? "1" : "0";
            if (sectionType.StartsWith(((int)SectionTypeEnum.Reader).ToString()) || sectionType.StartsWith(((int)SectionTypeEnum.Functional).ToString()))
            {
                var readerArticleBundle = new PBundleStatus.GetReaderArticleBundle()
                {
                    Count = loadCount,
                    IsShowContent = stmpShowContent
                };

                if (sectionType.StartsWith(((int)SectionTypeEnum.Reader).ToString()))
                {
                    readerArticleBundle.SinceID = sinceID;
                }
                else
                {
                    readerArticleBundle.Timestamp = sinceID;
                }

                if (sectionType == ((int)SectionTypeEnum.Reader).ToString() || sectionType == ((int)SectionTypeEnum.Functional).ToString())
                {
                    readerArticleBundle.SectionID = sectionID;
                    readerArticleBundle.SectionType = sectionType;
                }
                else
                {
                    // Same composite-code split as in GetParameterLoadMore.
                    readerArticleBundle.SectionID = "";
                    readerArticleBundle.SectionType = sectionType.ToCharArray()[0].ToString(); // 创建文件夹类型
                    readerArticleBundle.FolderID = sectionID;
                    readerArticleBundle.Flag = sectionType.ToCharArray()[1].ToString();
                    if (App.Session.ReaderSection != null)
                    {
                        readerArticleBundle.SectionID = App.Session.ReaderSection.SectionID;
                    }
                }
                return readerArticleBundle;
            }
            else if (sectionType == ((int)SectionTypeEnum.MyTopic).ToString() || sectionType == ((int)SectionTypeEnum.FeedTopic).ToString()) // 我的话题 && 信息流话题
            {
                var statusGetBundle = new PBundleStatus.StatusGetBundle()
                {
                    SinceID = sinceID,
                    Count = loadCount,
                    SectionID = id,
                    SectionType = sectionType,
                    IsShowContent = stmpShowContent,
                    UserID = sectionID
                };
                return statusGetBundle;
            }
            else if (sectionType.Equals("33") && sectionID.Equals("100")) // 热门微博
            {
                PBundleStatus.GetHotStatusBundle getHotStatusBundle = new PBundleStatus.GetHotStatusBundle()
                {
                    SinceID = sinceID,
                    Count = loadCount,
                    IsShowContent = stmpShowContent
                };
                return getHotStatusBundle;
            }
            else
            {
                var statusGetBundle = new PBundleStatus.StatusGetBundle()
                {
                    SinceID = sinceID,
                    Count = loadCount,
                    SectionID = sectionID,
                    SectionType = sectionType,
                    IsShowContent = stmpShowContent
                };
                return statusGetBundle;
            }
        }

        /// <summary>
        /// Returns a new collection with a placeholder Status marked IsFirst ahead of the
        /// originals, so three loaded statuses yield four items in their original order. Null or
        /// empty input yields an empty collection with no placeholder, so the header is present
        /// only when there is data.
        /// </summary>
        public static ObservableCollection<Service.Models.Status> StatusAdapter(ObservableCollection<Service.Models.Status> originalStatus)
        {
            ObservableCollection<Service.Models.Status> sstatus = new ObservableCollection<Service.Models.Status>();
            if (originalStatus == null || originalStatus.Count == 0)
            {
                return sstatus;
            }

            sstatus.Add(new Service.Models.Status() { IsFirst = true });
            for (int i = 0; i < originalStatus.Count; i++)
            {
                sstatus.Add(originalStatus[i]);
            }
            return sstatus;
        }

        // 根据 Status 和 Section 返回 StatusType
        public static StatusType GetStatusType(Service.Models.Section section, Service.Models.Status status)
        {
            if (section == null || status == null)
            {
                return StatusType.NoArticle;
            }

            // Comment and TimeLine sections are classified as weibo whatever the status holds.
            // Only other sections look at the status content to choose between article and no
            // article.
            if (section.SectionType.StartsWith(((int)SectionTypeEnum.Comment).ToString()) ||
                section.SectionType.StartsWith(((int)SectionTypeEnum.TimeLine).ToString()))
            {
                return StatusType.Weibo;
            }
            else if (IsArticleType(status))
            {
                return StatusType.Article;
            }
            else
            {
                return StatusType.NoArticle;
            }
        }

        /// <summary>
        /// A status counts as an article only when it has LinkContent with a non-null Title; an
        /// empty title still qualifies.
        /// </summary>
        public static bool IsArticleType(Service.Models.Status status)
        {
            if (status == null)
            {
                return false;
            }
            if (status.LinkContent == null || status.LinkContent.Title == null)
            {
                return false;
            }
            return true;
        }
    }
}
