// Stands in for the phone platform type Microsoft.Phone.Net.NetworkInformation.DeviceNetworkInformation: a phone on Wi-Fi.
namespace Microsoft.Phone.Net.NetworkInformation
{
    public static class DeviceNetworkInformation
    {
        public static bool IsNetworkAvailable
        {
            get { return true; }
        }
    }
}
