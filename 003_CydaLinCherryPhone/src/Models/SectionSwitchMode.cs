namespace CydaLin.Cherry.Phone.Models
{
    /// <summary>
    /// 栏目的切换状态
    /// </summary>
    public enum SectionSwitchMode
    {
        /// <summary>
        /// 主栏目(有子栏目)
        /// </summary>
        ParentSection,
        /// <summary>
        /// 子栏目(无子栏目)
        /// </summary>
        SubSection,
        /// <summary>
        /// 正在切到主栏目
        /// </summary>
        SwitchingToParent,
        /// <summary>
        /// 正在切到子栏目
        /// </summary>
        SwitchingToSub,
    }
}
