/*
 * Carries the paging direction, as a Snapping value, to PreLoadData handlers before a page switch.
 */
using System;

namespace CydaLin.Cherry.Controls
{
    /// <summary>
    /// 预加载数据事件参数，sender为需要填充数据的项
    /// </summary>
    public class PreLoadDataEventArgs : EventArgs
    {
        public Snapping snap;

        public PreLoadDataEventArgs(Snapping snap)
        {
            this.snap = snap;
        }
    }
}
