using System;

namespace CydaLin.Cherry.OpenAPI.Common
{
    /// <summary>
    /// Contract of every sign-in. Web sign-ins run in OAuthControl (authorize URL, then each browser
    /// URL is checked for an error or a token); password sign-ins call Login.
    /// </summary>
    public abstract class AuthorizeBase
    {
        public AccessToken Token { get; protected set; }

        /// <summary>
        /// When true, OAuthControl reads the token from the loaded page's HTML, not from the URL.
        /// </summary>
        public bool IsHtmlGetToken { get; set; }

        /// <summary>
        /// The callback must run on the UI thread; OAuthControl navigates inside it. Without a web
        /// page (the password sign-ins) it reports false.
        /// </summary>
        public virtual void GetAuthorizeUrl(Action<bool, object> complate)
        {
            if (complate != null)
            {
                complate(false, null);
            }
        }

        public virtual bool IsAuthorizeResponse(string responseUrl)
        {
            return false;
        }

        /// <summary>
        /// Reads the token from the response URL (or page HTML) into Token.
        /// </summary>
        public virtual bool AuthorizeResponseAnalysis(string responseUrl)
        {
            return false;
        }

        /// <summary>
        /// Completes with the Token read by AuthorizeResponseAnalysis, or with Others.
        /// </summary>
        public virtual void GetToken(Action<GetTokenComplatedArgs> complete)
        {
            if (Token == null || string.IsNullOrEmpty(Token.Access_Token))
            {
                complete(new GetTokenComplatedArgs() { Status = AuthorizeStatus.Others, ErrorMsg = "授权失败" });
                return;
            }
            complete(new GetTokenComplatedArgs() { Status = AuthorizeStatus.Success, Token = Token });
        }

        public virtual bool IsResponseError(string responseUrl)
        {
            return false;
        }

        public virtual AuthorizeStatus GetResponseErrorStatue(string responseUrl)
        {
            return AuthorizeStatus.Cancelled;
        }

        /// <summary>
        /// Only the password sign-ins override this; the others report Others.
        /// </summary>
        public virtual void Login(string userName, string pwd, Action<GetTokenComplatedArgs> complete)
        {
            complete(new GetTokenComplatedArgs() { Status = AuthorizeStatus.Others, ErrorMsg = "不支持用户名密码登录" });
        }
    }
}
