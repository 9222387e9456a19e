/*
 * Classifies a status item as article, non-article or Weibo, numbered 0 to 2.
 */
namespace CydaLin.Cherry.Phone.Common
{
    public enum StatusType
    {
        Article = 0,
        NoArticle = 1,
        Weibo = 2,
    }
}
