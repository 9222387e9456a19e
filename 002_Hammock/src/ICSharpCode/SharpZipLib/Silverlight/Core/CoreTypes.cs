/*
 * Delegates and interfaces for scanning file trees: handlers for processing directories and files,
 * completion, failures and progress, plus contracts for transforming and filtering names.
 */
namespace ICSharpCode.SharpZipLib.Silverlight.Core
{
    /// <summary>
    /// CompletedFileHandler and ProcessFileHandler both take ScanEventArgs; the two failure
    /// handlers both take ScanFailureEventArgs.
    /// </summary>
    public delegate void CompletedFileHandler(object sender, ScanEventArgs e);
    public delegate void DirectoryFailureHandler(object sender, ScanFailureEventArgs e);
    public delegate void FileFailureHandler(object sender, ScanFailureEventArgs e);

    public interface INameTransform
    {
        string TransformFile(string name);
        string TransformDirectory(string name);
    }

    public interface IScanFilter
    {
        bool IsMatch(string name);
    }

    public delegate void ProcessDirectoryHandler(object sender, DirectoryEventArgs e);
    public delegate void ProcessFileHandler(object sender, ScanEventArgs e);
    public delegate void ProgressHandler(object sender, ProgressEventArgs e);
}
