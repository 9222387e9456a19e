// Stands in for the phone platform types Microsoft.Phone.Info.DeviceStatus and DeviceExtendedProperties: fixed answers of one phone.
using System.Collections.Generic;

namespace Microsoft.Phone.Info
{
    /// <summary>
    /// Fixed answers in this stub, where the phone reports its own maker and model.
    /// </summary>
    public static class DeviceStatus
    {
        public static string DeviceManufacturer
        {
            get { return "NOKIA"; }
        }

        public static string DeviceName
        {
            get { return "RM-821"; }
        }
    }

    public static class DeviceExtendedProperties
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>
        {
            { "DeviceUniqueId", new byte[] { 0x3A, 0x91, 0x07, 0xC4, 0x5E, 0x22, 0xB8, 0x6F, 0x10, 0xD3, 0x7A, 0x48, 0xE9, 0x05, 0x9C, 0x61, 0x2B, 0xF0, 0x84, 0x1D } }
        };

        public static object GetValue(string propertyName)
        {
            return values[propertyName];
        }
    }
}
