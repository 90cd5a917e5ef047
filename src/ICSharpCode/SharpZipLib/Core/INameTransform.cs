/*
 * Converts names, using separate methods for file names and directory names.
 */
namespace ICSharpCode.SharpZipLib.Core
{
    public interface INameTransform
    {
        string TransformFile(string name);
        string TransformDirectory(string name);
    }
}
