using System;
using CydaLin.Cherry.OpenAPI.Common;

namespace CydaLin.Cherry.OpenAPI
{
    /// <summary>
    /// Web sign-in whose service redirects the browser to the callback URL with access_token=...
    /// in the query or fragment, or with error=... when the user refuses. As in YouDaoAuthorize,
    /// no further request is made for the token.
    /// </summary>
    public abstract class WebAuthorize : AuthorizeBase
    {
        private readonly string authorizeUrl, callbackUrl;

        /// <summary>
        /// authorizeUrl already holds its query; redirect_uri is appended.
        /// </summary>
        protected WebAuthorize(string authorizeUrl, string callbackUrl)
        {
            this.authorizeUrl = authorizeUrl;
            this.callbackUrl = callbackUrl;
        }

        public override void GetAuthorizeUrl(Action<bool, object> complate)
        {
            if (complate != null)
            {
                complate(true, authorizeUrl + "&redirect_uri=" + Uri.EscapeDataString(callbackUrl));
            }
        }

        protected bool IsCallback(string responseUrl)
        {
            return !string.IsNullOrEmpty(responseUrl) && responseUrl.StartsWith(callbackUrl, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Looks name up in the query and the fragment of the URL.
        /// </summary>
        protected static string Parameter(string responseUrl, string name)
        {
            int i = responseUrl.IndexOfAny(new[] { '?', '#' });
            return i < 0 ? null : UrlTool.QueryParameter(responseUrl.Substring(i + 1), name);
        }

        public override bool IsAuthorizeResponse(string responseUrl)
        {
            return IsCallback(responseUrl) && Parameter(responseUrl, "access_token") != null;
        }

        public override bool IsResponseError(string responseUrl)
        {
            return IsCallback(responseUrl) && Parameter(responseUrl, "error") != null;
        }

        public override AuthorizeStatus GetResponseErrorStatue(string responseUrl)
        {
            return Parameter(responseUrl, "error") == "access_denied" ? AuthorizeStatus.Cancelled : AuthorizeStatus.Others;
        }

        public override bool AuthorizeResponseAnalysis(string responseUrl)
        {
            string access_token = Parameter(responseUrl, "access_token");
            if (string.IsNullOrEmpty(access_token))
            {
                return false;
            }
            Token = new AccessToken() { Access_Token = access_token };
            return true;
        }
    }
}
