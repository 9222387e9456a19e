// Stands in for the phone platform type System.Windows.Media.DoubleCollection.
using System.Collections.ObjectModel;

namespace System.Windows.Media
{
    public sealed class DoubleCollection : Collection<double>
    {
    }
}
