namespace MATSDK
{
    /// <summary>
    /// Two banner placements, where BOTTOM_CENTER is 0 and TOP_CENTER is 1.
    /// </summary>
    public enum MATBannerPosition
    {
        BOTTOM_CENTER,
        TOP_CENTER
    };
}
