/*
 * Reads and writes one property value on an untyped object instance.
 */
namespace CydaLin.Cherry.Framework.Reflection
{
	public interface IPropertyAccessor
	{
		object GetValue(object instance);

		void SetValue(object instance, object value);
	}
}
