// Stands in for the phone platform type System.Windows.Documents.Run (only named by usings; no Section here).
namespace System.Windows.Documents
{
    public sealed class Run : DependencyObject
    {
    }
}
