using UnityEngine;

/** Block Types for XDR
 */
enum XDRBlockType
{
    /// <summary>
    /// NONE is zero, so the default value of the enum means no block.
    /// </summary>
    NONE = 0,
    SALLY,
    BROWN,
    LEONARD,
    JESSICA,
    MOON,
    CONY,
    STRIPE,
    FLOWER,
    RAINBOW,
}
