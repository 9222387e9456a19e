/*
 * Invokes a method on an instance with a variable argument array.
 */
namespace CydaLin.Cherry.Framework.Reflection
{
    public interface IMethodInvoker
    {
        object Invoke(object instance, params object[] parameters);
    }
}
