/*
 * Reads the OAuth 1.0 token pair from the callback redirect. These overrides replace the
 * access_token checks of WebAuthorize.
 */
namespace CydaLin.Cherry.OpenAPI
{
    /// <summary>
    /// 腾讯微博：OAuth 1.0 shape, the redirect carries oauth_token and oauth_token_secret, which the
    /// server is given as token and secret.
    /// </summary>
    public class TencentAuthorize : WebAuthorize
    {
        public TencentAuthorize()
            : base("http://open.t.qq.com/oauth/tencent/authorize?wap=2", "http://open.t.qq.com/oauth/tencent/callback")
        {
        }

        public override bool IsAuthorizeResponse(string responseUrl)
        {
            // A callback without oauth_token, such as one carrying error=..., is not taken as a
            // response and is left to IsResponseError.
            return IsCallback(responseUrl) && Parameter(responseUrl, "oauth_token") != null;
        }

        public override bool AuthorizeResponseAnalysis(string responseUrl)
        {
            string token = Parameter(responseUrl, "oauth_token"), secret = Parameter(responseUrl, "oauth_token_secret");
            // Both values are needed: oauth_token=abc alone returns false and sets no Token.
            if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(secret))
            {
                return false;
            }
            // Access_Token also holds oauth_token, so code that reads only the base AccessToken
            // still finds a value.
            Token = new TencentAccessToken() { Access_Token = token, OauthToken = token, OauthTokenSecret = secret };
            return true;
        }
    }
}
