namespace CydaLin.Cherry.Phone.Helper
{
    /// <summary>
    /// 频道类型编号，请求时按数字字符串比较（可作前缀）
    /// </summary>
    public enum SectionTypeEnum
    {
        /// <summary>
        /// 阅读器频道，按 sinceid/maxid 翻页
        /// </summary>
        Reader = 1,
        /// <summary>
        /// 功能频道，按 timestamp/continue 翻页
        /// </summary>
        Functional = 2,
        /// <summary>
        /// 微博时间线
        /// </summary>
        TimeLine = 4,
        /// <summary>
        /// 评论时间线
        /// </summary>
        Comment = 5,
        /// <summary>
        /// 话题
        /// </summary>
        Topic = 32,
        /// <summary>
        /// 按数据排序，条目自带前后翻页键
        /// </summary>
        DataSort = 36,
        /// <summary>
        /// 图片频道
        /// </summary>
        ImageSection = 71,
        /// <summary>
        /// 外部频道
        /// </summary>
        ExternalSection = 8,
        /// <summary>
        /// 我的话题
        /// </summary>
        MyTopic = 41,
        /// <summary>
        /// 信息流话题
        /// </summary>
        FeedTopic = 51
    }
}
