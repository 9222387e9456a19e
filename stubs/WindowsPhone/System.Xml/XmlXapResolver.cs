// Stands in for the phone platform type System.Xml.XmlXapResolver.
namespace System.Xml
{
    public class XmlXapResolver : XmlUrlResolver
    {
    }
}
