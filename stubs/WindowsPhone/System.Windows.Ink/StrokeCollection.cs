// Stands in for the phone platform type System.Windows.Ink.StrokeCollection (only named by usings).
namespace System.Windows.Ink
{
    public sealed class StrokeCollection
    {
    }
}
