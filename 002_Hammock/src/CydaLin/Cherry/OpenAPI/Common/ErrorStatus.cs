/*
 * Lists error outcomes: success, expiry, no network, or any other failure.
 */
namespace CydaLin.Cherry.OpenAPI.Common
{
    public enum ErrorStatus
    {
        Success = 0,
        Expired = 1,
        NoNetwork = 2,
        Others = 3,
    }
}
