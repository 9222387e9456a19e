/*
 * Contract for objects that write and read their state through SerializationInfo and an
 * XmlFormatter.
 */
namespace ICSharpCode.SharpZipLib.Silverlight.Serialization
{
    public interface ISerializable
    {
        void Serialize(SerializationInfo info, XmlFormatter formatter);
        void Deserialize(SerializationInfo info, XmlFormatter formatter);
    }
}
