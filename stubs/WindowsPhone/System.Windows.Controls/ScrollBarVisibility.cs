// Stands in for the phone platform type System.Windows.Controls.ScrollBarVisibility.
namespace System.Windows.Controls
{
    public enum ScrollBarVisibility { Disabled, Auto, Hidden, Visible }
}
