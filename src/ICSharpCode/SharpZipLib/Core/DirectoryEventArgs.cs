/*
 * Declares the handler signature for events that receive a DirectoryEventArgs.
 */
namespace ICSharpCode.SharpZipLib.Core
{
    public delegate void ProcessDirectoryHandler(object sender, DirectoryEventArgs e);
}
