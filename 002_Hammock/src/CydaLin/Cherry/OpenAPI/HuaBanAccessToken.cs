namespace CydaLin.Cherry.OpenAPI
{
    /// <summary>
    /// Password-grant result; RefreshToken gets a new token once the old one expires.
    /// </summary>
    public class HuaBanAccessToken : AccessToken
    {
        public string RefreshToken { get; set; }
        public string TokenType { get; set; }
    }
}
