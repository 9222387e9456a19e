namespace CydaLin.Cherry.Controls
{
    /// <summary>
    /// 翻页方向
    /// </summary>
    /// <remarks>
    /// Next moves to the item after the current one (Items[2]), Prev to the one before it (Items[0]);
    /// the Target members mark a fast flick. The other names are the same directions as callers
    /// write them: Left slides the content left, which shows the next item.
    /// </remarks>
    public enum Snapping
    {
        Prev,
        Next,
        TargetPrev,
        TargetNext,

        Previous = Prev,
        PreviousDirect = TargetPrev,
        NextDirect = TargetNext,
        Left = Next,
        Right = Prev
    }
}
