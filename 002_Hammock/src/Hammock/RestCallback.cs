/*
 * Callbacks that receive the request, its response, and a caller-supplied state object.
 */
namespace Hammock
{
    public delegate void RestCallback(RestRequest request, RestResponse response, object userState);
    public delegate void RestCallback<T>(RestRequest request, RestResponse<T> response, object userState);
}
