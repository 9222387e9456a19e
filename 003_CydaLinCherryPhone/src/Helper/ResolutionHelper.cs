/*
 * Maps the host's content scale factor to a screen resolution: 100, 160 and 150 give WVGA, WXGA
 * and 720p.
 */
namespace CydaLin.Cherry.Phone.Helper
{
    using System.Windows;

    public class ResolutionHelper
    {
        private static Resolutions currentResolution;

        public static bool IsWvga
        {
            get { return Application.Current.Host.Content.ScaleFactor == 100; }
        }

        public static bool IsWxga
        {
            get { return Application.Current.Host.Content.ScaleFactor == 160; }
        }

        public static bool Is720p
        {
            get { return Application.Current.Host.Content.ScaleFactor == 150; }
        }

        /// <summary>
        /// Runs once. Any other scale factor leaves currentResolution at the enum's default value,
        /// while the Is properties read the scale factor again on each call.
        /// </summary>
        static ResolutionHelper()
        {
            if (Application.Current.Host.Content.ScaleFactor == 100)
                currentResolution = Resolutions.WVGA;

            if (Application.Current.Host.Content.ScaleFactor == 160)
                currentResolution = Resolutions.WXGA;

            if (Application.Current.Host.Content.ScaleFactor == 150)
                currentResolution = Resolutions.HD720p;
        }

        public static Resolutions CurrentResolution { get { return currentResolution; } private set { currentResolution = value; } }
    }
}
