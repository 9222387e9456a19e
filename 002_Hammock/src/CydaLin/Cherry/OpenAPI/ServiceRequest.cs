using System;
using System.Net;
using System.Text;
using CydaLin.Cherry.OpenAPI.Common;

namespace CydaLin.Cherry.OpenAPI
{
    /// <summary>
    /// One form POST to a service, for the password sign-ins. complete gets 200 on success, the
    /// HTTP status on failure, or 0 when the service could not be reached; it runs on the thread
    /// that sent, as WebClient reports back.
    /// </summary>
    internal static class ServiceRequest
    {
        public static void Post(string url, string form, Action<int, string> complete)
        {
            WebClient client = new WebClient() { Encoding = Encoding.UTF8 };
            client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            client.UploadStringCompleted += (s, e) =>
            {
                if (e.Error == null)
                {
                    complete(200, e.Result);
                    return;
                }
                HttpWebResponse response = (e.Error as WebException)?.Response as HttpWebResponse;
                complete(response == null ? 0 : (int)response.StatusCode, null);
            };
            client.UploadStringAsync(new Uri(url), "POST", form);
        }

        /// <summary>
        /// "name=value&amp;..." from name, value pairs, values URL-encoded.
        /// </summary>
        public static string Form(params string[] nameValues)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                sb.Append(i == 0 ? "" : "&").Append(nameValues[i]).Append('=').Append(Uri.EscapeDataString(nameValues[i + 1] ?? ""));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Rejected credentials or token (401, 403) read as Expired: the caller asks to bind again.
        /// </summary>
        public static ErrorStatus ToErrorStatus(int status)
        {
            if (status == 200) return ErrorStatus.Success;
            if (status == 0) return ErrorStatus.NoNetwork;
            if (status == 401 || status == 403) return ErrorStatus.Expired;
            return ErrorStatus.Others;
        }

        public static GetTokenComplatedArgs ToLoginArgs(int status, AccessToken token)
        {
            if (status == 200) return new GetTokenComplatedArgs() { Status = AuthorizeStatus.Success, Token = token };
            if (status == 0) return new GetTokenComplatedArgs() { Status = AuthorizeStatus.NoNetWork, ErrorMsg = "授权失败,请检查网络" };
            if (status == 401 || status == 403) return new GetTokenComplatedArgs() { Status = AuthorizeStatus.Others, ErrorMsg = "用户名或密码错误" };
            return new GetTokenComplatedArgs() { Status = AuthorizeStatus.Others, ErrorMsg = "授权失败,请稍后再试" };
        }
    }
}
