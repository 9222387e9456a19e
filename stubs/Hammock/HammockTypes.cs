// Stands in for the Hammock (Silverlight) REST library: the types its kept files name. Nothing calls a member.
using System;

namespace Hammock
{
    public class RestBase { }
    public class RestRequest : RestBase { }
    public class RestResponse { }
    public class RestResponse<T> : RestResponse { }
}

namespace Hammock.Retries
{
    public interface IRetryCondition { }
}

namespace Hammock.Web
{
    public class WebQuery { }
    public interface IWebQueryInfo { }
    public class WebParameterCollection { }
    public class HttpPostParameter { }
    public class WebQueryResponseEventArgs : EventArgs { }
}
