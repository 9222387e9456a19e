/*
 * Reads a resource from the application package, addressed by a relative URI, either as text or as
 * raw bytes. Both methods open the resource with Application.GetResourceStream. ReadString returns
 * an empty string when the resource is missing or unreadable, while ReadBytes returns null in that
 * case.
 */
using System.Windows;
using System.Windows.Resources;
using System.IO;
using System;

namespace CydaLin.Cherry.Framework.Utils
{
    /// <summary>
    /// 读取本地文件的辅助类
    /// </summary>
    public static class LocalFileUtils
    {
        /// <summary>
        ///读取为字符串
        /// </summary>
        /// <param name="filePath">文件完整路径</param>
        /// <returns></returns>
        public static string ReadString(string filePath)
        {
            // The path is used as a relative URI; a missing resource yields null info and falls
            // through to the empty result.
            StreamResourceInfo info = Application.GetResourceStream(new Uri(filePath, UriKind.Relative));
            if (info != null)
            {
                Stream stream = info.Stream;
                if (stream.CanRead)
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            return string.Empty;
        }

        public static byte[] ReadBytes(string filePath)
        {
            StreamResourceInfo info = Application.GetResourceStream(new Uri(filePath, UriKind.Relative));
            if (info != null)
            {
                Stream stream = info.Stream;
                if (stream.CanRead)
                {
                    // The reader is never read from; it only ensures the resource stream is
                    // disposed when the block ends. The bytes come straight from the stream, so no
                    // text decoding happens.
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        MemoryStream promageStream = new MemoryStream();
                        int bufferSize = 1024;
                        byte[] buffer = new byte[bufferSize];
                        int bytesRead = 0;
                        // Copies in 1024-byte chunks until Read returns 0. For example, a
                        // 2500-byte resource is read as 1024, 1024 and 452 bytes.
                        while ((bytesRead = stream.Read(buffer, 0, bufferSize)) > 0)
                        {
                            promageStream.Write(buffer, 0, bytesRead);
                        }
                        return promageStream.ToArray();
                    }
                }
            }
            return null;
        }
    }
}
