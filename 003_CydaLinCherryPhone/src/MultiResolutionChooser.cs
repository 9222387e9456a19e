/*
 * Exposes a singleton taken from the app resources and a page height that depends on the detected
 * resolution.
 */
using CydaLin.Cherry.Phone.Helper;

namespace CydaLin.Cherry.Phone
{
    /// <summary>
    /// 多分辨率选择器
    /// </summary>
    public class MultiResolutionChooser
    {
        static MultiResolutionChooser instance;

        public static MultiResolutionChooser Instance
        {
            get
            {
                if(instance == null)
                {
                    // as yields null if the resource is missing or of another type; a null result
                    // is not cached, so the lookup repeats on the next access.
                    instance = App.Current.Resources["MultiResolutionChooser"] as MultiResolutionChooser;
                }

                return instance;
            }
        }

        public double CurrentPageHeight
        {
            get
            {
                // 720p gets 53 extra units, giving 853 instead of 800.
                if(ResolutionHelper.CurrentResolution == Resolutions.HD720p)
                {
                    return 800 + 53;
                }
                else
                {
                    return 800;
                }
            }
        }
    }
}
