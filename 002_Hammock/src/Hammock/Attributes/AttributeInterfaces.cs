/*
 * Declares contracts for attributes that carry a name or transform a property's value.
 */
using System.Reflection;

namespace Hammock.Attributes
{
    internal interface INamedAttribute
    {
        string Name { get; }
    }

    public interface IValidatingAttribute
    {
        string TransformValue(PropertyInfo property, object value);
    }
}
