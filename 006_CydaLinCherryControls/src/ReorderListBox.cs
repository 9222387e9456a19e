using System.Collections;
using System.Windows.Controls;

namespace CydaLin.Cherry.Controls
{
    /// <summary>
    /// 可拖动调整项顺序的列表
    /// </summary>
    public class ReorderListBox : ListBox
    {
        /// <summary>
        /// 是否允许调整顺序
        /// </summary>
        public bool IsReorderEnabled { get; set; }

        /// <summary>
        /// 将项从oldIndex移到newIndex，拖动结束时调用
        /// </summary>
        /// <remarks>
        /// The bound collection itself is changed, by a remove and an insert, so that its owner sees
        /// the new order through the usual Remove and Add notifications.
        /// </remarks>
        public void MoveItem(int oldIndex, int newIndex)
        {
            IList items = ItemsSource as IList;
            if (!IsReorderEnabled || items == null || oldIndex == newIndex)
            {
                return;
            }

            object item = items[oldIndex];
            items.RemoveAt(oldIndex);
            items.Insert(newIndex, item);
        }
    }
}
