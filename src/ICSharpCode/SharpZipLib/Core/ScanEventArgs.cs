/*
 * Two handler signatures, one for processing a file and one for completing it.
 */
namespace ICSharpCode.SharpZipLib.Core
{
    public delegate void ProcessFileHandler(object sender, ScanEventArgs e);

    public delegate void CompletedFileHandler(object sender, ScanEventArgs e);
}
