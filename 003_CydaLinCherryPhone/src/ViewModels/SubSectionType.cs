namespace CydaLin.Cherry.Phone.ViewModels
{
    /// <summary>
    /// Explicit values 0 to 3 identify the section kind.
    /// </summary>
    public enum SubSectionType
    {
        SocialSection = 0,//机构栏目

        ReaderSection = 1,//订阅栏目

        ClassifySection = 2,//图文栏目

        MySection = 3,//自建栏目
    }
}
