/*
 * Declares serializer and deserializer contracts that convert between objects and text, plus the
 * token kinds used to classify JSON input.
 */
using System;
using System.Text;

namespace Hammock.Serialization
{
    public interface IDeserializer
    {
        object Deserialize(RestResponse response, Type type);
        T Deserialize<T>(RestResponse<T> response);
    }

    public interface ISerializer
    {
        string Serialize(object instance, Type type);
        string ContentType { get; }
        Encoding ContentEncoding { get; }
    }

    /// <summary>
    /// One value per JSON lexical element; Unknown is zero, so a default-initialized token reads as
    /// Unknown.
    /// </summary>
    public enum JsonToken
    {
        Unknown = 0,
        LeftBrace = 1,
        RightBrace = 2,
        Colon = 3,
        Comma = 4,
        LeftBracket = 5,
        RightBracket = 6,
        String = 7,
        Number = 8,
        True = 9,
        False = 10,
        Null = 11,
    }
}
