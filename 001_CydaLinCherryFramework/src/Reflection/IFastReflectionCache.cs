/*
 * Cache contract that returns the reflection value stored for a key.
 */
namespace CydaLin.Cherry.Framework.Reflection
{
	public interface IFastReflectionCache<TKey, TValue>
	{
		TValue Get(TKey key);
	}
}
