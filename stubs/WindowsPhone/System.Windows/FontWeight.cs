// Stands in for the phone platform types System.Windows.FontWeight and FontWeights.
namespace System.Windows
{
    public struct FontWeight
    {
        internal int Weight;
    }

    public static class FontWeights
    {
        public static FontWeight Normal { get { return new FontWeight { Weight = 400 }; } }
    }
}
