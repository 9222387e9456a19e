// Stands in for the Windows Phone Toolkit type Microsoft.Phone.Controls.WrapPanel (a panel; no layout).
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class WrapPanel : Panel
    {
        public Orientation Orientation { get; set; } = Orientation.Horizontal;
    }
}
