using Microsoft.Phone.Shell;

namespace CydaLin.Cherry.Framework.Phone
{
    public static class AppIdleDetectionHelper
    {
        /// <summary>
        /// false keeps the screen from locking while the user is idle (e.g. during speech).
        /// </summary>
        public static void ChangeIdleDetection(bool enabled)
        {
            PhoneApplicationService.Current.UserIdleDetectionMode = enabled ? IdleDetectionMode.Enabled : IdleDetectionMode.Disabled;
        }
    }
}
