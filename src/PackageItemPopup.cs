/*
 * Declares a popup deriving from LPCommonPopup that adds no members of its own.
 */
using UnityEngine;

public class PackageItemPopup : LPCommonPopup
{
}
