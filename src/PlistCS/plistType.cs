namespace PlistCS
{
    /// <summary>
    /// Selects the plist format: Auto (0), Binary (1) or Xml (2).
    /// </summary>
    public enum plistType
    {
        Auto,
        Binary,
        Xml
    }
}
