namespace CydaLin.Cherry.OpenAPI
{
    /// <summary>
    /// 豆瓣广播：OAuth 2.0, the token comes back in the redirect to the callback page.
    /// </summary>
    public class DouBanAuthorize : WebAuthorize
    {
        public DouBanAuthorize()
            : base("http://www.douban.com/oauth/douban/authorize?response_type=token&scope=shuo_basic_w", "http://www.douban.com/oauth/douban/callback")
        {
        }
    }
}
