namespace CydaLin.Cherry.Phone.Helper
{
    /// <summary>
    /// html中的节点类型
    /// </summary>
    public enum HtmlItemType { 
        /// <summary>
        /// 图片节点，还有section关联的图片
        /// </summary>
        ImgLable, 
        /// <summary>
        /// 文本节点
        /// </summary>
        TextLable, 
        /// <summary>
        /// 去抓取新址
        /// </summary>
        GoOrginal, 
        /// <summary>
        /// 文章摘要信息
        /// </summary>
        Header}

}
