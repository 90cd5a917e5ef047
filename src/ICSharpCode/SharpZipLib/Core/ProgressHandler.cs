/*
 * Handler signature for events that report progress with ProgressEventArgs.
 */
namespace ICSharpCode.SharpZipLib.Core
{
    public delegate void ProgressHandler(object sender, ProgressEventArgs e);
}
