using System;
using Microsoft.Phone.Info;
using Microsoft.Phone.Net.NetworkInformation;

namespace CydaLin.Cherry.Framework.Phone
{
    public static class PhoneInfoHelper
    {
        public static bool IsNetworkAvailable()
        {
            return DeviceNetworkInformation.IsNetworkAvailable;
        }

        /// <summary>
        /// The device's unique id in Base64; the same on every call.
        /// </summary>
        public static string GetDeviceID()
        {
            return Convert.ToBase64String((byte[])DeviceExtendedProperties.GetValue("DeviceUniqueId"));
        }
    }
}
