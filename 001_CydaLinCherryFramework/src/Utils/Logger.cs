/*
 * Info appends one line per call to a single file in the isolated store, opening and closing the
 * store and the file each time.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;

namespace CydaLin.Cherry.Framework.Utils
{
    /// <summary>
    /// 日志：按行追加到独立存储中的日志文件。
    /// </summary>
    public static class Logger
    {
        private const string LogFile = "cherry_log.txt";

        public static void Info(string message)
        {
            Write(Level.Info, message);
        }

        private static void Write(Level level, string message)
        {
            // FileMode.Append creates the file when it does not exist yet.
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (StreamWriter writer = new StreamWriter(store.OpenFile(LogFile, FileMode.Append)))
            {
                // Each line holds the local time, the level name in brackets and the message.
                writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}", DateTime.Now, level, message);
            }
        }
    }
}
