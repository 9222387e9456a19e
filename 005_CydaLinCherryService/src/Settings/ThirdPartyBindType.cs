/*
 * Third-party services that can be bound; values count up from None at 0, the default, to Bookmark
 * at 16.
 */
namespace CydaLin.Cherry.Service.Settings
{
    public enum ThirdPartyBindType
    {
        None,
        SinaWeibo,
        TencentWeibo,
        CydaLin,
        WeiXinFriend,
        RenRen,
        WeiXin,
        HuaBan,
        DouBanBroadcast,
        YouDaoNote,
        YinXiang,
        Instapaper,
        Pocket,
        Email,
        GoogleReader,
        Evernote,
        // Bookmark services edited by tapping (account list).
        Bookmark
    }
}
