/*
 * Result codes: SendSameContent is fixed at 2, so Others is 3 and NoNetWork 4.
 */
namespace CydaLin.Cherry.Service.Models
{
    public enum XGErrorStatus
    {
        Success,
        Expired,
        SendSameContent = 2,
        Others,
        NoNetWork
    }
}
