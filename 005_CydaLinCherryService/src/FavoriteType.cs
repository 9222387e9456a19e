/*
 * Two kinds of favorite item; Article is 0, the default value.
 */
namespace CydaLin.Cherry.Service
{
    public enum FavoriteType
    {
        Article,
        Weibo,
    }
}
