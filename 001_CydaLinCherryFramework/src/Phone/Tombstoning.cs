/*
 * Save overwrites, Load reads with a fallback, and Clear removes a key in the phone service's
 * transient State dictionary.
 */
using Microsoft.Phone.Shell;

namespace CydaLin.Cherry.Framework.Phone
{
    /// <summary>
    /// 页面临时状态（PhoneApplicationService.State），在应用停用后恢复时读取。
    /// </summary>
    public static class Tombstoning
    {
        public static void Save<T>(string key, T value)
        {
            PhoneApplicationService.Current.State[key] = value;
        }

        public static T Load<T>(string key, T defaultValue = default(T))
        {
            object value;
            if (PhoneApplicationService.Current.State.TryGetValue(key, out value))
            {
                // The stored object is cast directly, so loading under the wrong T throws
                // InvalidCastException instead of returning defaultValue.
                return (T)value;
            }
            return defaultValue;
        }

        public static void Clear(string key)
        {
            PhoneApplicationService.Current.State.Remove(key);
        }
    }
}
