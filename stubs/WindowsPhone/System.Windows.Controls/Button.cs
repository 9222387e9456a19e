// Stands in for the phone platform type System.Windows.Controls.Button.
using System.Windows.Controls.Primitives;

namespace System.Windows.Controls
{
    public class Button : ButtonBase
    {
    }
}
