/*
 * Contract for credentials that build a WebQuery for a URL and method, from either a request
 * object or explicit parameter collections.
 */
using System.Collections.Generic;
using Hammock.Web;

namespace Hammock.Authentication
{
    public interface IWebCredentials
    {
        WebQuery GetQueryFor(string url, RestBase request, IWebQueryInfo info, WebMethod method);
        WebQuery GetQueryFor(string url, WebParameterCollection parameters, ICollection<HttpPostParameter> PostParameters, IWebQueryInfo info, WebMethod method);
    }
}
