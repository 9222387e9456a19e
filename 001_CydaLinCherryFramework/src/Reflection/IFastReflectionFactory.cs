/*
 * Factory contract that builds a reflection value from a given key.
 */
namespace CydaLin.Cherry.Framework.Reflection
{
	public interface IFastReflectionFactory<TKey, TValue>
	{
		TValue Create(TKey key);
	}
}
