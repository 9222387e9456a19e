/*
 * HTTP verb enumerations: WebMethod covers six verbs, GetDeleteHeadOptions and PostOrPut split
 * them into two groups; also post parameter kinds and the query callback.
 */
namespace Hammock.Web
{
    public enum GetDeleteHeadOptions
    {
        Get = 0,
        Delete = 1,
        Head = 2,
        Options = 3,
    }

    public enum HttpPostParameterType
    {
        Field = 0,
        File = 1,
    }

    public enum PostOrPut
    {
        Post = 0,
        Put = 1,
    }

    public delegate void WebCallback(object sender, WebQueryResponseEventArgs e);

    /// <summary>
    /// Numbering differs from the narrower enums (Delete is 2 here, 1 there), so casting between
    /// them mismatches verbs.
    /// </summary>
    public enum WebMethod
    {
        Get = 0,
        Post = 1,
        Delete = 2,
        Put = 3,
        Head = 4,
        Options = 5,
    }
}
