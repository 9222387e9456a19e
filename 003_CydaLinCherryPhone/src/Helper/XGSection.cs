namespace CydaLin.Cherry.Phone.Helper
{
    /// <summary>
    /// 社交频道类型编号
    /// </summary>
    public enum XGSection
    {
        /// <summary>
        /// 自己的动态，以 "账号$频道" 同步
        /// </summary>
        SelfBlog = 3,
        /// <summary>
        /// 新浪微博
        /// </summary>
        MoreBlogs = 4,
        /// <summary>
        /// 腾讯微博
        /// </summary>
        CenterPhoto = 5,
        /// <summary>
        /// 人人网
        /// </summary>
        ThumbFeed = 9,
        /// <summary>
        /// 自己的收件箱，以 "账号$频道" 同步
        /// </summary>
        SelfBox = 10,
        /// <summary>
        /// 新浪微博自定义用户，以 "前缀$频道" 同步
        /// </summary>
        MoreUsers = 41,
        /// <summary>
        /// 腾讯微博自定义用户，以 "前缀$频道" 同步
        /// </summary>
        Novel = 51
    }
}
