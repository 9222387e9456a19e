/*
 * Lists the outcomes of an authorization attempt, as carried by token-completion arguments.
 */
namespace CydaLin.Cherry.OpenAPI.Common
{
    public enum AuthorizeStatus
    {
        Success = 0,
        NoNetWork = 1,
        Cancelled = 2,
        Others = 3,
    }
}
