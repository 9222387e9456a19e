/*
 * Signs in with a password grant, pins a picture with text, and trades a refresh token for a new
 * token. All three post a form through ServiceRequest and answer from its completion callback.
 * Login and GetNewToken both use ReadToken to build the token from a 200 reply.
 */
using System;
using CydaLin.Cherry.OpenAPI.Common;
using Newtonsoft.Json.Linq;

namespace CydaLin.Cherry.OpenAPI
{
    /// <summary>
    /// 花瓣网：OAuth 2.0 password grant; an expired token is replaced through its refresh token.
    /// </summary>
    public class HuaBanAuthorize : AuthorizeBase
    {
        private const string ApiUrl = "http://huaban.com/oauth/huaban";

        public override void Login(string userName, string pwd, Action<GetTokenComplatedArgs> complete)
        {
            ServiceRequest.Post(ApiUrl + "/token", ServiceRequest.Form("grant_type", "password", "username", userName, "password", pwd),
                (status, result) =>
                {
                    // Only a 200 reply has a body to parse. Any other status sets Token to null,
                    // so a failed sign-in keeps no token from an earlier one. Token is set before
                    // complete runs, so the callback can read it.
                    Token = status == 200 ? ReadToken(result) : null;
                    complete(ServiceRequest.ToLoginArgs(status, Token));
                });
        }

        /// <summary>
        /// Pins the picture with the text.
        /// </summary>
        public void Share(string accessToken, string tokenType, string text, string imageUrl, Action<ErrorStatus> complete)
        {
            ServiceRequest.Post(ApiUrl + "/add", ServiceRequest.Form("access_token", accessToken, "token_type", tokenType, "text", text, "image", imageUrl),
                (status, result) => complete(ServiceRequest.ToErrorStatus(status)));
        }

        public void GetNewToken(string refreshToken, Action<ErrorStatus, HuaBanAccessToken> complete)
        {
            // The status and the token come from the same reply. A 401 or 403 gives Expired and a
            // null token, so the caller has to bind again.
            ServiceRequest.Post(ApiUrl + "/token", ServiceRequest.Form("grant_type", "refresh_token", "refresh_token", refreshToken),
                (status, result) => complete(ServiceRequest.ToErrorStatus(status), status == 200 ? ReadToken(result) : null));
        }

        private static HuaBanAccessToken ReadToken(string json)
        {
            // A field missing from the reply leaves its property null.
            JObject o = JObject.Parse(json);
            return new HuaBanAccessToken()
            {
                Access_Token = (string)o["access_token"],
                RefreshToken = (string)o["refresh_token"],
                TokenType = (string)o["token_type"]
            };
        }
    }
}
