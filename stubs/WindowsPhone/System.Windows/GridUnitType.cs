// Stands in for the phone platform type System.Windows.GridUnitType.
namespace System.Windows
{
    public enum GridUnitType { Auto, Pixel, Star }
}
