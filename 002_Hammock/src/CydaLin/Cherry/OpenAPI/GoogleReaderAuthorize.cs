using System.Text.RegularExpressions;

namespace CydaLin.Cherry.OpenAPI
{
    /// <summary>
    /// Google Reader: the callback page shows the token in its HTML, so callers set IsHtmlGetToken
    /// and the loaded page is analysed instead of the URL.
    /// </summary>
    public class GoogleReaderAuthorize : WebAuthorize
    {
        public GoogleReaderAuthorize()
            : base("http://accounts.google.com/oauth/google/authorize?response_type=token&scope=http%3A%2F%2Fwww.google.com%2Freader%2Fapi", "http://accounts.google.com/oauth/google/callback")
        {
        }

        public override bool IsAuthorizeResponse(string responseUrl)
        {
            return IsCallback(responseUrl);
        }

        public override bool AuthorizeResponseAnalysis(string html)
        {
            Match m = Regex.Match(html ?? "", @"access_token\W+([\w.\-/]+)");
            if (!m.Success)
            {
                return false;
            }
            Token = new AccessToken() { Access_Token = m.Groups[1].Value };
            return true;
        }
    }
}
