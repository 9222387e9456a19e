/*
 * Selects a deflate strategy; Default is zero, so an unset value means Default.
 */
namespace ICSharpCode.SharpZipLib.Silverlight.Zip.Compression
{
    public enum DeflateStrategy
    {
        Default = 0,
        Filtered = 1,
        HuffmanOnly = 2,
    }
}
