/*
 * Handler signatures for directory and file failures, both taking ScanFailureEventArgs.
 */
namespace ICSharpCode.SharpZipLib.Core
{
    public delegate void DirectoryFailureHandler(object sender, ScanFailureEventArgs e);

    public delegate void FileFailureHandler(object sender, ScanFailureEventArgs e);
}
