// Stands in for SharpZipLib (Silverlight): the types its kept files name. Nothing calls a member.
using System;

namespace ICSharpCode.SharpZipLib.Silverlight.Core
{
    public class ScanEventArgs : EventArgs { }
    public class ScanFailureEventArgs : EventArgs { }
    public class DirectoryEventArgs : ScanEventArgs { }
    public class ProgressEventArgs : EventArgs { }
}

namespace ICSharpCode.SharpZipLib.Silverlight.Serialization
{
    public class SerializationInfo { }
    public class XmlFormatter { }
}

namespace ICSharpCode.SharpZipLib.Silverlight.Tar
{
    public class TarArchive { }
    public class TarEntry { }
}

namespace ICSharpCode.SharpZipLib.Silverlight.Zip
{
    public class ZipEntry { }
    public interface ITaggedData { }
    public class TestStatus { }
}
