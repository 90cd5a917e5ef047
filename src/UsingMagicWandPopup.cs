/*
 * Subclass of UsingItemPopup that adds no members and inherits all its behavior.
 */
using UnityEngine;

public class UsingMagicWandPopup : UsingItemPopup
{

}
