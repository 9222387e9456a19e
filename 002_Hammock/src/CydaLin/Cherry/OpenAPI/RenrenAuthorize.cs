namespace CydaLin.Cherry.OpenAPI
{
    /// <summary>
    /// 人人网：OAuth 2.0, the token comes back in the redirect to the callback page.
    /// </summary>
    public class RenrenAuthorize : WebAuthorize
    {
        public RenrenAuthorize()
            : base("http://graph.renren.com/oauth/renren/authorize?response_type=token&display=touch", "http://graph.renren.com/oauth/renren/callback")
        {
        }
    }
}
