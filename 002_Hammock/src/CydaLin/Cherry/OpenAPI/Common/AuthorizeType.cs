/*
 * Enumerates the external services an authorization flow can target, each with an explicit numeric
 * value.
 */
namespace CydaLin.Cherry.OpenAPI.Common
{
    public enum AuthorizeType
    {
        HuaBan = 0,
        TencentWeibo = 1,
        SinaWeibo = 2,
        Renren = 3,
        Pocket = 4,
        YouDaoNote = 5,
        YinXiang = 6,
        DouBanBroadcast = 7,
        Instapaper = 8,
        GoogleReader = 9,
        Evernote = 10,
    }
}
