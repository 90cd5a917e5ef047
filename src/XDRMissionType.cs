/*
 * Mission kinds are numbered 1 to 7, so the default value 0 matches none of them.
 */
using UnityEngine;

/** Mission Types for XDR
 */
enum XDRMissionType
{
    BLOCK_DELETE = 1,
    BLOCK_HYPER = 2,
    POINT_GATHERING = 3,
    RENEW_POINT = 4,
    RENEW_MEDAL = 5,
    SPECIFIC_LEVEL_CLEAR = 6,
    CODITIONAL_LEVEL_CLEAR = 7,
}
