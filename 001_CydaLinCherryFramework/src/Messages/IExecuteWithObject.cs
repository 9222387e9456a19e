/*
 * Contract for an action that runs with a single untyped parameter.
 */
namespace CydaLin.Cherry.Framework.Messages
{
    public interface IExecuteWithObject
    {
        void ExecuteWithObject(object parameter);
    }
}
