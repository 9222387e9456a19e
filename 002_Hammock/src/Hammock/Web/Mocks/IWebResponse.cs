/*
 * Mock response contract that exposes the response only as a string.
 */
namespace Hammock.Web.Mocks
{
    public interface IWebResponse
    {
        string Response { get; }
    }
}
