namespace CydaLin.Cherry.Phone.ViewModels
{
    /// <summary>
    /// 评论按频道自身编号读取的频道类型
    /// </summary>
    public enum PagingType
    {
        /// <summary>
        /// 按频道
        /// </summary>
        ChannelPaging = 0,
        /// <summary>
        /// 我的收藏
        /// </summary>
        MyCollection = 37,
        /// <summary>
        /// 提到我的
        /// </summary>
        AtMe = 38
    }
}
