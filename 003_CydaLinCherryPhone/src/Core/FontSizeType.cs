/*
 * Font size levels numbered around zero: Small -1, Public 0, Large 1.
 */
namespace CydaLin.Cherry.Phone.Core
{
    public enum FontSizeType
    {
        Small = -1,
        Public = 0,
        Large = 1,
    }
}
