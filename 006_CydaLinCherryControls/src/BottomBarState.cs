namespace CydaLin.Cherry.Controls
{
    /// <summary>
    /// 底部工具栏状态
    /// </summary>
    /// <remarks>
    /// Pages name the same four states in their own words: Full/ShowAll while the bar slides up,
    /// FullCompleted/ShowAllPlus once it is up, Hide and HideCompleted while and after it goes down.
    /// </remarks>
    public enum BottomBarState
    {
        ShowingBottomBar,
        ShowedBottomBar,
        HidingBottomBar,
        HidedBottomBar,

        Full = ShowingBottomBar,
        FullCompleted = ShowedBottomBar,
        Hide = HidingBottomBar,
        HideCompleted = HidedBottomBar,
        ShowAll = ShowingBottomBar,
        ShowAllPlus = ShowedBottomBar
    }
}
