/*
 * Names five task states; Created is 0, so an unset status reads as Created.
 */
namespace CydaLin.Cherry.Service.Async
{
    public enum TaskStatus
    {
        Created,
        Running,
        Completion,
        Canceled,
        Faulted
    }
}
