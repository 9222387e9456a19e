/*
 * Authorizes against YouDao by sending the browser to a fixed page and picking up an access_token
 * from the redirect URL. AuthorizeResponseAnalysis stores the parsed token, and GetToken then
 * hands it back without any further request, so the two must be called in that order.
 */
using System;
using System.Linq;
using CydaLin.Cherry.OpenAPI.Common;

namespace CydaLin.Cherry.OpenAPI
{
    public class YouDaoAuthorize : AuthorizeBase
    {
        /// <summary>
        /// The callback is invoked synchronously with true; if it is null, nothing happens.
        /// </summary>
        public override void GetAuthorizeUrl(Action<bool, object> complate)
        {
            if (complate != null)
            {
                string url = APIConstants.CydaLinBaseUrl + "/static/share/youdao/index.php";
                complate(true, url);
            }
        }
        public override bool IsAuthorizeResponse(string responseUrl)
        {
            if (string.IsNullOrEmpty(responseUrl))
            {
                return false;
            }
            // Lowercasing lets "Access_Token=" match too; the second check also accepts a space
            // before '='.
            responseUrl = responseUrl.ToLower();
            if (responseUrl.Contains("access_token=") || responseUrl.Contains("access_token ="))
            {
                return true;
            }
            return false;
        }

        public override bool AuthorizeResponseAnalysis(string responseUrl)
        {
            try
            {
                // s[1] is the text after the first '?'. A URL with no '?' throws on the index, and
                // that is caught below as false.
                string[] s = responseUrl.Split('?');
                string access_token = UrlTool.QueryParameter(s[1], "access_token");
                if (string.IsNullOrEmpty(access_token))
                {
                    return false;
                }
                this.Token = new AccessToken()
                {
                     Access_Token = access_token
                };
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override void GetToken(Action<GetTokenComplatedArgs> complete)
        {
            // complete is called without a null check; it reports Others if no token was parsed
            // beforehand.
            if (Token == null || string.IsNullOrEmpty(Token.Access_Token))
            {
                complete(new GetTokenComplatedArgs() { Status = AuthorizeStatus.Others });
                return;
            }

            complete(new GetTokenComplatedArgs() { Status = AuthorizeStatus.Success, Token = Token });
        }
    }
}
