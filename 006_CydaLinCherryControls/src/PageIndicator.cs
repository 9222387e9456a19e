using System.Windows.Controls;

namespace CydaLin.Cherry.Controls
{
    /// <summary>
    /// 竖直方向的页码指示条
    /// </summary>
    public class PageIndicator : Control
    {
        /// <summary>
        /// 总页数
        /// </summary>
        public int PageCount { get; set; }

        /// <summary>
        /// 当前页索引
        /// </summary>
        public int CurrentPageIndex { get; set; }
    }
}
