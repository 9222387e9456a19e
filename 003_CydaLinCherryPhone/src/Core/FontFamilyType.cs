/*
 * Names the two font family choices, numbered 0 and 1.
 */
namespace CydaLin.Cherry.Phone.Core
{
    public enum FontFamilyType
    {
        DengXian=0,
        YaHei=1
    }
}
