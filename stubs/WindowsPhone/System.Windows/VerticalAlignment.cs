// Stands in for the phone platform type System.Windows.VerticalAlignment.
namespace System.Windows
{
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
}
