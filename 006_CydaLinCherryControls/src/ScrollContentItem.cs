using System.Windows.Controls;

namespace CydaLin.Cherry.Controls
{
    /// <summary>
    /// ScrollContent的一页
    /// </summary>
    public class ScrollContentItem : ContentControl
    {
    }
}
