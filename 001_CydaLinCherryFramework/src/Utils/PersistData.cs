using System.IO.IsolatedStorage;

namespace CydaLin.Cherry.Framework.Utils
{
    /// <summary>
    /// 持久化的应用设置（IsolatedStorageSettings），应用与后台任务共用同一组键。
    /// </summary>
    public static class PersistData
    {
        public static T GetValueOrDefault<T>(string key, T defaultValue)
        {
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            if (settings.Contains(key))
            {
                return (T)settings[key];
            }
            return defaultValue;
        }

        /// <summary>
        /// Saved at once: the background task's process ends right after it writes.
        /// </summary>
        public static void AddOrUpdateValue(string key, object value)
        {
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            settings[key] = value;
            settings.Save();
        }
    }
}
