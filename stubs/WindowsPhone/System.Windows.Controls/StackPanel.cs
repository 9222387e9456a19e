// Stands in for the phone platform types System.Windows.Controls.StackPanel and Orientation.
namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }
}
