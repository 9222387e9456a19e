namespace CydaLin.Cherry.Service.Models
{
    /// <summary>
    /// Child sections use the parent value times ten plus an index. For example, GoogleRSS 2 has a
    /// folder at 21 and a feed at 22, and SinaWeibo 4 has user-defined sections at 41.
    /// </summary>
    public enum SectionType
    {
        CommonBeings = 0,
        CydaLinRSS = 1,
        CydaLinRSSFolder = 11,
        CydaLinRSSFeed = 12,
        GoogleRSS = 2,
        GoogleRSSFolder = 21,
        GoogleRSSFeed = 22,
        CydaLinDoings = 3,
        SinaWeibo = 4,
        TecentWeibo = 5,
        SohuWeibo=6,
        Renren=9,
        Tag = 31,
        SinaWeiboUserDefined = 41,
        TecentWeiboUserDefined = 51,
        // Codes only the phone's cover and comment rules name, kept apart from those the server sends.
        DynamicSections = 35,
        FullScreenImage = 7,
        ImageSections = 71,
        ImageDetail = 72,
        Video = 73,
        Image = 52
    }
}
