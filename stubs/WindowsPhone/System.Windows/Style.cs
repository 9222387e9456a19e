// Stands in for the phone platform type System.Windows.Style (kept, not applied).
namespace System.Windows
{
    public sealed class Style : DependencyObject
    {
        public Type TargetType { get; set; }
    }
}
