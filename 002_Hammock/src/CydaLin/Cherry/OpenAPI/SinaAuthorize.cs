namespace CydaLin.Cherry.OpenAPI
{
    /// <summary>
    /// 新浪微博：OAuth 2.0, the token comes back in the redirect to the callback page.
    /// </summary>
    public class SinaAuthorize : WebAuthorize
    {
        public SinaAuthorize()
            : base("http://api.weibo.com/oauth/sina/authorize?response_type=token&display=mobile", "http://api.weibo.com/oauth/sina/callback")
        {
        }
    }
}
