// Stands in for the phone platform type System.Windows.Media.Transform.
namespace System.Windows.Media
{
    public abstract class Transform : GeneralTransform
    {
    }
}
