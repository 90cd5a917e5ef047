using UnityEngine;

/** Combination Block Types for XDR
 */
enum XDRCombinationBlockType
{
    /// <summary>
    /// NONE is zero; each later pair value follows implicitly, so keep the order fixed.
    /// </summary>
    NONE = 0,
    STRIPExSTRIPE,
    STRIPExFLOWER,
    STRIPExRAINBOW,
    FLOWERxFLOWER,
    FLOWERxRAINBOW,
    RAINBOWxRAINBOW,
}
