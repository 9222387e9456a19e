/*
 * Zip-related types: compression method codes, update modes, storage for temporary and final
 * archive streams, data sources for entry contents, a tagged-data factory, and test progress and
 * strategy values.
 */
using System.IO;

namespace ICSharpCode.SharpZipLib.Silverlight.Zip
{
    /// <summary>
    /// Values are explicit and sparse (Stored 0, Deflated 8, BZip2 11, WinZipAES 99), so they can't
    /// be treated as a contiguous range.
    /// </summary>
    public enum CompressionMethod
    {
        Stored = 0,
        Deflated = 8,
        Deflate64 = 9,
        BZip2 = 11,
        WinZipAES = 99,
    }

    public enum FileUpdateMode
    {
        Safe = 0,
        Direct = 1,
    }

    public interface IArchiveStorage
    {
        FileUpdateMode UpdateMode { get; }
        Stream GetTemporaryOutput();
        Stream ConvertTemporaryToFinal();
        Stream MakeTemporaryCopy(Stream stream);
        Stream OpenForDirectUpdate(Stream stream);
        void Dispose();
    }

    public interface IDynamicDataSource
    {
        Stream GetSource(ZipEntry entry, string name);
    }

    public interface IStaticDataSource
    {
        Stream GetSource();
    }

    internal interface ITaggedDataFactory
    {
        /// <summary>
        /// The data for a tag is given as a slice of the byte array, by offset and count.
        /// </summary>
        ITaggedData Create(short tag, byte[] data, int offset, int count);
    }

    public enum TestOperation
    {
        Initialising = 0,
        EntryHeader = 1,
        EntryData = 2,
        EntryComplete = 3,
        MiscellaneousTests = 4,
        Complete = 5,
    }

    public enum TestStrategy
    {
        FindFirstError = 0,
        FindAllErrors = 1,
    }

    public enum UseZip64
    {
        Off = 0,
        On = 1,
        Dynamic = 2,
    }

    public delegate void ZipTestResultHandler(TestStatus status, string message);
}
