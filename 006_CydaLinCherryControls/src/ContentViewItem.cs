using System.Windows.Controls;

namespace CydaLin.Cherry.Controls
{
    /// <summary>
    /// ContentViewControl的一页
    /// </summary>
    public class ContentViewItem : ContentControl
    {
    }
}
