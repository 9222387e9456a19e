/*
 * Builds the text and views for sharing and showing statuses, and saves bitmaps to the phone's
 * picture library. GetDataTemplate picks a list item template from the session's current section
 * and the status's link content. GetShareContent and GetNoArticleShareContent assemble share
 * strings from a status. SendEmail builds a subject and body and hands them to the phone email
 * task. SaveImageToAlbum encodes a bitmap as JPEG into a temporary isolated storage file, then
 * copies that file into the media library.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Service.Models;
using System.IO.IsolatedStorage;
using System.IO;
using CydaLin.Cherry.Controls;
namespace CydaLin.Cherry.Phone.Core
{
    public class UserDefinedType
    {
        public UserDefinedType()
        {
        }

        /// <summary>
        /// The codes are held as strings; no code in this file reads them.
        /// </summary>
        public static readonly string Rss = "0";
        public static readonly string SinaWeibo = "4";
        public static readonly string TencentWeibo = "5";
        public static readonly string Qzone = "51";
    }
    public static class CommonUtils
    {
        /// <summary>
        /// Total length budget for limited no-article share text; the "..." marker added after
        /// truncation can push the result past it by three characters.
        /// </summary>
        private const int SHARE_CONTENT_LENGTH = 130;

        /// <summary>
        /// 获得对应的DataTemplate
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static DataTemplate GetDataTemplate(Status status)
        {
            string key = string.Empty;
            // With no current section no template is chosen, so callers must handle a null result.
            if (App.Session.CurrentSection == null)
            {
                return null;
            }

            // The section type check comes before the article check, so in a type "9" section even
            // article statuses get the Renren template.
            if (App.Session.CurrentSection.SectionType == "9")
            {
                key = "StatusRenrenTemplate";
            }
            else if (CommonUtils.IsArticleType(status.LinkContent))
            {
                key = "StatusTextTemplate";
            }
            else 
            {
                key = "StatusWeiboTemplate";
            }
            // A missing resource or one that is not a DataTemplate also yields null.
            object res = ResourcesUtils.GetResource(key);
            if (res is DataTemplate)
            {
                return res as DataTemplate;
            }
            return null;
        }
        /// <summary>
        /// 获得Status的标题
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static string GetStatusTitle(Status status)
        {
            string title = string.Empty;
            // Article titles take precedence over the user name; a status with neither gives an
            // empty string.
            if (CommonUtils.IsArticleType(status.LinkContent))
            {
                title = status.LinkContent.Title;
            }
            else if (status.User != null)
            {
                title = status.User.UserName;
            }

            return title;
        }
        /// <summary>
        /// 判断是不属于文章的
        /// 文章：linkcontent不为空，且Title不为空
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static bool IsArticleType(LinkContent content)
        {
            // Only null counts as missing, so an empty Title still marks the content as an
            // article.
            return content != null && content.Title != null;
        }
        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <param name="type">分享源类型</param>
        /// <param name="status">带分享的status</param>
        public static void SendEmail(ShareSourceType type, Service.Models.Status status, string address)
        {
            // Photo shares produce no email at all.
            if (type == ShareSourceType.PhotoArticle || type == ShareSourceType.PhotoNoArticle)
            {
                return;
            }

            string subject = string.Empty;
            string context = string.Empty;

            if (type == ShareSourceType.StatusArticle)
            {
                // StatusArticle requires a non-null LinkContent; the body is title, separator
                // line, content followed by "...", then the source URL.
                subject = "[分享]" + status.LinkContent.Title + "  ";
                context += "标题：" + status.LinkContent.Title;
                context += "\n----------------\n";
                context += (status.Content + "...\n\n");
                context += ("源地址：" + status.LinkContent.OriginalUrl);
            }
            else if (type == ShareSourceType.StatusNoArticle)
            {
                // Without a user, the subject carries no name.
                subject = "[分享自]" + (status.User != null ? status.User.UserName : string.Empty);
                context += status.Content;
            }
            // Every non-photo type gets this footer, including any type matched by neither branch
            // above, whose body is then only the footer.
            context += "\n\n----------------\n";
            context += @"(来自掌上阅读)";

            CydaLin.Cherry.Framework.Phone.PhoneTaskHelper.ShowEmailTask(subject, context, address);
        }
        /// <summary>
        /// 分享
        /// </summary>
        /// <param name="type"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public static string GetShareContent(ShareSourceType type, Service.Models.Status status)
        {
            string result = string.Empty;
            const string autoFooter = " (分享自@掌上阅读)";
            // Article shares read as 【title】url plus the footer; LinkContent must be non-null here
            // and for PhotoArticle.
            if (type == ShareSourceType.StatusArticle)
            {
                const string prefix = "【";
                const string suffix = "】";
                string beginning = prefix + status.LinkContent.Title + suffix;
                string content = status.LinkContent.OriginalUrl;
                result += beginning;
                result += content;
                result += autoFooter;
            }
            else if (type == ShareSourceType.StatusNoArticle)
            {
                // The limited form is used, so the text is cut to the SHARE_CONTENT_LENGTH budget.
                result = GetNoArticleShareContent(status, true);
            }
            else if (type == ShareSourceType.PhotoArticle)
            {
                const string prefix = "【分享图片:";
                const string suffix = "】";
                string beginning = prefix + status.LinkContent.Title + suffix;
                string content = status.LinkContent.OriginalUrl;
                result += beginning;
                result += content;
                result += autoFooter;
            }
            else if (type == ShareSourceType.PhotoNoArticle)
            {
                const string prefix = "【分享图片:@";
                const string suffix = "】";
                // PhotoNoArticle dereferences status.User, so the user must be set.
                string beginning = prefix + status.User.UserName + suffix;
                result += beginning;
                result += autoFooter;
            }
            // A type matched by no branch returns the empty string.
            return result;
        }
        /// <summary>
        /// 生成微博分享
        /// </summary>
        /// <param name="status"></param>
        /// <param name="hasLimit"></param>
        public static string GetNoArticleShareContent(Service.Models.Status status, bool hasLimit)
        {
            string result = string.Empty;
            // Without a user the fixed label replaces the " @name:" prefix.
            string formatUserName = status.User == null ? "分享微博" : " @" + status.User.UserName + ":";
            string formatStatus = string.Empty;
            string formatFooter = " (分享自@掌上阅读)";
            if (status.Content != null)
            {
                formatStatus += status.Content;
            }
            // Retweeted content follows the status's own text after an "RT//" marker.
            if (status.RetweetedStatus != null)
            {
                formatStatus += "RT//";
                formatStatus += status.RetweetedStatus.Content;
            }
            //超出部分截取掉
            if (hasLimit)
            {
                // For user "abc" the prefix " @abc:" is 6 characters and the footer 11, so 130 - 6
                // - 11 = 113 characters are left for the status text.
                int statusLength = CommonUtils.SHARE_CONTENT_LENGTH - formatUserName.Length - formatFooter.Length;
                // Because the test is >=, text of exactly 113 characters is also cut to 113 and
                // still gets "..." appended.
                if (formatStatus.Length >= statusLength)
                {
                    formatStatus = formatStatus.Substring(0, statusLength);
                    formatStatus += "...";
                }
            }
            result += formatUserName;
            result += formatStatus;
            result += formatFooter;
            return result;
        }
        public static void SaveImageToAlbum(BitmapImage bitmap)
        {
            // A bitmap with no pixels has nothing to encode, so nothing is saved.
            if (bitmap == null || bitmap.PixelHeight == 0 || bitmap.PixelWidth == 0)
            {
                return;
            }

            // Any exception ends the save silently, with no toast shown.
            try
            {
                using (var myIsolated = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    string tempJPEG = "xg_temp_jpeg";
                    // The same temporary name is reused, so the previous temporary file is deleted
                    // first.
                    if (myIsolated.FileExists(tempJPEG))
                    {
                        myIsolated.DeleteFile(tempJPEG);
                    }
                    IsolatedStorageFileStream fileStream = myIsolated.CreateFile(tempJPEG);
                    WriteableBitmap wbitmap = new WriteableBitmap(bitmap);
                    wbitmap.SaveJpeg(fileStream, wbitmap.PixelWidth, wbitmap.PixelHeight, 0, 85);
                    // The write stream is closed before the file is reopened for reading.
                    fileStream.Close();

                    fileStream = myIsolated.OpenFile(tempJPEG, FileMode.Open, FileAccess.Read);
                    MediaLibrary library = new MediaLibrary();
                    // A new GUID names each saved picture, so repeated saves do not share a name.
                    string str = Guid.NewGuid().ToString();
                    library.SavePicture(str, fileStream);
                    ToastPrompt.Show("图片保存成功");
                    fileStream.Close();
                }
            }
            catch (Exception)
            { 
            }
        }
    }
}
