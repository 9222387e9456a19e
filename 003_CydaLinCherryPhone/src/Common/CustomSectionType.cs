/*
 * Enumerates custom section sources with explicit, non-contiguous numeric values.
 */
namespace CydaLin.Cherry.Phone.Common
{
    public enum CustomSectionType
    {
        RSS = 0,
        Sina = 4,
        Tencent = 5,
        QQZone = 51
    }
}
