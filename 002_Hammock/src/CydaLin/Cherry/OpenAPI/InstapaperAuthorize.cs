using System;
using CydaLin.Cherry.OpenAPI.Common;

namespace CydaLin.Cherry.OpenAPI
{
    /// <summary>
    /// Instapaper's simple API: no token, every call carries the user name and password.
    /// </summary>
    public class InstapaperAuthorize : AuthorizeBase
    {
        private const string ApiUrl = "http://www.instapaper.com/oauth/instapaper";

        public override void Login(string userName, string pwd, Action<GetTokenComplatedArgs> complete)
        {
            ServiceRequest.Post(ApiUrl + "/token", ServiceRequest.Form("username", userName, "password", pwd),
                (status, result) => complete(ServiceRequest.ToLoginArgs(status, null)));
        }

        /// <summary>
        /// Adds the URL to the user's list with its title and description.
        /// </summary>
        public void Share(string userName, string pwd, string url, string title, string description, Action<ErrorStatus> complete)
        {
            ServiceRequest.Post(ApiUrl + "/add", ServiceRequest.Form("username", userName, "password", pwd, "url", url, "title", title, "description", description),
                (status, result) => complete(ServiceRequest.ToErrorStatus(status)));
        }
    }
}
