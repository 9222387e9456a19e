namespace CydaLin.Cherry.Phone.Models
{
    /// <summary>
    /// Explicit values; the picture viewer chooses between 2 and 3.
    /// </summary>
    public enum ShareSourceType
    {
        /// <summary>
        /// 动态-图文
        /// </summary>
        StatusArticle = 0,
        /// <summary>
        /// 动态-图片
        /// </summary>
        StatusNoArticle = 1,
        /// <summary>
        /// 图片-图文
        /// </summary>
        PhotoArticle = 2,
        /// <summary>
        /// 图片-图片
        /// </summary>
        PhotoNoArticle = 3
    }
}
