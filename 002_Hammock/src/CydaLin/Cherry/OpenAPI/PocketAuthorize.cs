/*
 * Checks the user name and password against the service, and adds a URL to the user's list. Each
 * is one form POST. Login passes a null token, so a successful sign-in carries no token.
 */
using System;
using CydaLin.Cherry.OpenAPI.Common;

namespace CydaLin.Cherry.OpenAPI
{
    /// <summary>
    /// Pocket (Read It Later): like Instapaper, the user name and password go with every call.
    /// </summary>
    public class PocketAuthorize : AuthorizeBase
    {
        private const string ApiUrl = "http://readitlaterlist.com/oauth/pocket";

        public override void Login(string userName, string pwd, Action<GetTokenComplatedArgs> complete)
        {
            ServiceRequest.Post(ApiUrl + "/token", ServiceRequest.Form("username", userName, "password", pwd),
                (status, result) => complete(ServiceRequest.ToLoginArgs(status, null)));
        }

        public void Share(string userName, string pwd, string url, Action<ErrorStatus> complete)
        {
            // The credentials are sent again because no token is kept. A 401 or 403 maps to
            // Expired.
            ServiceRequest.Post(ApiUrl + "/add", ServiceRequest.Form("username", userName, "password", pwd, "url", url),
                (status, result) => complete(ServiceRequest.ToErrorStatus(status)));
        }
    }
}
