namespace CydaLin.Cherry.OpenAPI
{
    /// <summary>
    /// OAuth 1.0 shape: token and secret are both sent to the server.
    /// </summary>
    public class TencentAccessToken : AccessToken
    {
        public string OauthToken { get; set; }
        public string OauthTokenSecret { get; set; }
    }
}
