// Stands in for the phone platform type System.Windows.Visibility.
namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
}
