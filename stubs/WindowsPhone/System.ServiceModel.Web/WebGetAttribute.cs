// Stands in for the platform type System.ServiceModel.Web.WebGetAttribute (only named by a using).
namespace System.ServiceModel.Web
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class WebGetAttribute : Attribute
    {
    }
}
