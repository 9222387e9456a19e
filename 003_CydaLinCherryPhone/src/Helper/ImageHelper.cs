/*
 * Builds and reverses image-proxy URLs and loads images from the app's isolated-storage cache or
 * the web. Proxy rewrites img tags in HTML, GetTarget wraps an address in a proxy URL, and
 * GetOriginal takes the wrapped address back out. Paths starting with cherry/ count as cached
 * files: IsImageExist and both GetBitmapImage overloads open them from isolated storage, while
 * other addresses load by URI. GetImageStoreUrl names the cache file for a source URL.
 */
using System;
using System.IO;
using CydaLin.Cherry.Service;
using System.Windows.Media.Imaging;
using CydaLin.Cherry.Phone.Models;
using System.Text.RegularExpressions;

namespace CydaLin.Cherry.Phone.Helper
{
    public static class ImageHelper
    {
        /// <summary>
        /// The final 504 covers every resolution other than WVGA and WXGA.
        /// </summary>
        public static int HotSectionImageWidth
        {
            get
            {
                if (ResolutionHelper.CurrentResolution == Resolutions.WVGA)
                {
                    return 315;
                }
                else if (ResolutionHelper.CurrentResolution == Resolutions.WXGA)
                {
                    return 538;
                }
                return 504;
            }
        }

        public static int CoverImageWidth
        {
            get
            {
                if (ResolutionHelper.CurrentResolution == Resolutions.WVGA)
                {
                    return 560;
                }
                return 896;
            }
        }

        public static int ContentImageWidth
        {
            get
            {
                if (ResolutionHelper.CurrentResolution == Resolutions.WVGA)
                {
                    return 345;
                }
                return 432;
            }
        }

        public static int ThumbnailSectionImageWidth = 276;
        public static int ThumbnailImageWidth = 120;
        public static int RecommendImageWidth = 480;

        /// <summary>
        /// 图片走代理：用于显示用
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string Proxy(string content)
        {
            Regex regex = new Regex("<img[^>]*?src=[\"']?http://(.*?.*?)[\"' ].*?>", RegexOptions.IgnoreCase);
            string regContent = string.Empty;
            // Text mode removes matched tags entirely; otherwise the whole tag, other attributes
            // included, becomes a bare img pointing at the proxy.
            if (App.Settings.Basic.IsEnableTextMode)
            {
                regContent = regex.Replace(content, "");
            }
            else
            {
                // The captured address is inserted URL-encoded and with a fixed width of
                // 276.
                regContent = regex.Replace(content, m => "<img src=\"" + Constants.Img_Proxy_Url + "?w=276&u=" + System.Net.HttpUtility.UrlEncode(m.Groups[1].Value) + "\"/>");
            }
            return regContent;
        }

        /// <summary>
        /// 指定图片的最大宽度
        /// </summary>
        /// <param name="url"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public static string GetTarget(string url, int width)
        {
            // Null or empty input comes back unchanged, so null stays null.
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }
            return Constants.Img_Proxy_Url + "?w=" + width + "&u=" + System.Net.HttpUtility.UrlEncode(url);
        }

        public static string GetTarget(string url, int width, int height)
        {
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }
            // This overload adds an h parameter and uses the fixed address in the string instead
            // of Constants.Img_Proxy_Url.
            return "http://proxy.imagecache.example/thumbImg.php?w=" + width + "&h=" + height + "&u=" + System.Net.HttpUtility.UrlEncode(url);
        }

        /// <summary>
        /// 得到未走代理的图片地址
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetOriginal(string url)
        {
            // Unlike GetTarget, null or empty input yields an empty string.
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }
            // Every -xgimg occurrence is removed before the search, including from a URL that is
            // returned unwrapped.
            url = url.Replace("-xgimg", "");
            // IndexOf gives -1 when &u= is absent, making index 2, which fails the check so the
            // URL is returned as is. Otherwise everything after the first &u= is taken, so u must
            // be the last parameter.
            int index = url.IndexOf("&u=") + 3;
            if (index >= 3)
            {
                string source = string.Empty;
                // The part after "&u=" is returned URL-decoded.
                source = System.Net.HttpUtility.UrlDecode(url.Substring(index, url.Length - index));
                return source;
            }
            return url;
        }

        /// <summary>
        /// 是否是缓存图片
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static bool IsLocalImage(string url)
        {
            if (string.IsNullOrEmpty(url)) { return false; }
            // Lowercasing makes the prefix test case-insensitive; the caller's string itself is
            // not changed.
            url = url.ToLower();
            if (url.StartsWith("cherry/")) { return true; }
            return false;
        }

        public static bool IsResourceImage(string url)
        {
            if (string.IsNullOrEmpty(url)) { return false; }
            url = url.ToLower();
            if (url.StartsWith("/assets/")) { return true; }
            return false;
        }

        /// <summary>
        /// 图片是否存在缓存中
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static bool IsImageExist(string url)
        {
            if (string.IsNullOrEmpty(url)) { return false; }
            bool result = false;
            // Only cherry/ paths are looked up; any other address returns false without a check.
            if (IsLocalImage(url))
            {
                using (System.IO.IsolatedStorage.IsolatedStorageFile file = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // FileExists gets the original casing, because IsLocalImage lowercases only
                    // its own copy.
                    if (file.FileExists(url))
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        public static System.Windows.Media.Imaging.BitmapImage GetBitmapImage(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            if (IsLocalImage(url))
            {
                System.Windows.Media.Imaging.BitmapImage retValue = null;
                using (System.IO.IsolatedStorage.IsolatedStorageFile file = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (file.FileExists(url))
                    {
                            using (System.IO.IsolatedStorage.IsolatedStorageFileStream stream = file.OpenFile(url, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                            {
                                // Errors are swallowed: a missing file or a failed copy gives
                                // null, and a failed SetSource leaves the empty BitmapImage
                                // created just before it.
                                try
                                {
                                    // The file is copied into a MemoryStream that is not disposed,
                                    // so the bitmap keeps readable data after the file stream
                                    // closes.
                                    var memoryStream = new MemoryStream();
                                    stream.CopyTo(memoryStream);
                                    memoryStream.Position = 0;
                                    retValue = new System.Windows.Media.Imaging.BitmapImage();
                                    retValue.SetSource(memoryStream);
                                }
                                catch(Exception)
                                {
                                }
                            }
                    }
                }
                return retValue;
            }
            else
            {
                // A relative path, such as an /assets/ resource path, makes this absolute Uri
                // constructor throw.
                return new System.Windows.Media.Imaging.BitmapImage(new Uri(url, UriKind.Absolute));
            }
        }
        /// <summary>
        /// 注意：关于图片大小问题
        /// 如果一定需要指定图片大小，千万不要使用BitmapImage
        /// </summary>
        /// <param name="url"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static System.Windows.Media.Imaging.BitmapSource GetBitmapImage(string url, CompressedSize size)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            if (IsLocalImage(url))
            {
                System.Windows.Media.Imaging.BitmapSource retValue = null;
                using (System.IO.IsolatedStorage.IsolatedStorageFile file = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (file.FileExists(url))
                    {
                        using (System.IO.IsolatedStorage.IsolatedStorageFileStream stream = file.OpenFile(url, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                        {
                            try
                            {
                                // DecodeJpeg scales the image to size while decoding and returns a
                                // fully decoded bitmap, so the file can close afterwards; any
                                // failure leaves null.
                                retValue = Microsoft.Phone.PictureDecoder.DecodeJpeg(stream, size.Width, size.Height);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                return retValue;
            }
            else
            {
                // Remote addresses ignore size and return a plain BitmapImage.
                return new System.Windows.Media.Imaging.BitmapImage(new Uri(url, UriKind.Absolute));
            }
        }

        public static string GetImageStoreUrl(string dir, string oriUrl)
        {
            // A null or empty value in either argument yields an empty string rather than a path.
            if (string.IsNullOrEmpty(oriUrl) || string.IsNullOrEmpty(dir))
            {
                return string.Empty;
            }
            // Only the file name is lowercased; the folder keeps the casing it was created with.
            return dir + Constants.DirectorySeparatorChar + GetImageStoreFileName(oriUrl);
        }

        public static string GetImageStoreFileName(string oriUrl)
        {
            // The name always ends in .jpg and is lowercased, whatever the source format.
            return (Framework.Utils.CherryMD5Core.GetHashString(oriUrl) + ".jpg").ToLower();
        }
    }
}
